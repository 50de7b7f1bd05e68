/*
 * Base popup: Show activates the object and sets isShowing, and Close clears both and asks
 * PopUpManager to hide it.
 */
using UnityEngine;

public class PopUpBase : MonoBehaviour 
{
    public enum ePopUpType { Small, Large }

    [HideInInspector]
    public bool isShowing = false;

    public ePopUpType type;

	public virtual void Show()
    {
        isShowing = true;
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        isShowing = false;
        gameObject.SetActive(false);
        // The manager is told only after the object has been deactivated.
        PopUpManager.Instance.HidePopUp(this);
    }
}
