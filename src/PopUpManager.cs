using System.Linq;
using UnityEngine;

public class PopUpManager : MonoBehaviour
{
    public static PopUpManager Instance;

    public GameObject background;

    void Awake()
    {
        Instance = this;
    }

    // The popups' shared background goes once none of them shows.
    public void HidePopUp(PopUpBase popUp)
    {
        background.SetActive(GetComponentsInChildren<PopUpBase>().Any(o => o.isShowing));
    }
}
