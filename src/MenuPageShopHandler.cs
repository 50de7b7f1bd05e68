/*
 * Shop page whose buy and ship handlers only log their own names; currentSelection is a static
 * store ID other code can read.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPageShopHandler : MenuPageHandler
{
    public static StoreButtonManager.StoreIDs currentSelection = default(StoreButtonManager.StoreIDs);

    List<bool> ships;  

    /// <summary>
    /// Hides rather than overrides SwitchOn, so a call through a MenuPageHandler reference runs the
    /// base fade; this version only activates the object and leaves the page state alone.
    /// </summary>
    public new void SwitchOn()
    {
        gameObject.SetActive(true);
    }

    public void BuyLife()
    {
        Debug.Log("BuyLife");
    }
    public void BuyFuel()
    {
        Debug.Log("BuyFuel");
    }
    public void BuyHull()
    {
        Debug.Log("BuyHull");
    }
    public void Ship_01()
    {
        Debug.Log("Ship_01");
    }
    public void Ship_02()
    {
        Debug.Log("Ship_02");
    }
    public void Ship_03()
    {
        Debug.Log("Ship_03");
    }
    void Start()
    {
    }

    /// <summary>
    /// Does not call base.Update, so no fade advances for this page.
    /// </summary>
    new void Update()
    {
    
    }
}
