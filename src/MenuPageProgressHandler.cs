/*
 * Progress page that plays "open" on every child Animation when switched on and "close" when
 * switched off. Each frame it shows the start button only while the progress camera is zoomed.
 */
using UnityEngine;

public class MenuPageProgressHandler : MenuPageHandler
{
    private GameObject PlayButton;
    public CounterEffect BullshitCounter;
    private void Awake()
    {
        // Null when the child is missing, in which case Update skips the button toggle.
        PlayButton = gameObject.transform.FindChild("StartButton") ? gameObject.transform.FindChild("StartButton").gameObject : null;
    }

    public override void SwitchOn()
    {
        base.SwitchOn();
        var Anims = gameObject.GetComponentsInChildren<Animation>();
        foreach (var item in Anims)
        {
            item.Play("open");
        }
    }

    public override void SwitchOff()
    {
        base.SwitchOff();
        var Anims = gameObject.GetComponentsInChildren<Animation>();
        foreach (var item in Anims)
        {
            item.Play("close");
        }
    }

    /// <summary>
    /// Hides the base Update, so base.Update is called to keep the fade running.
    /// </summary>
    protected new void Update()
    {
        base.Update();
        if (PlayButton != null)
        {
            PlayButton.SetActive(ProgressManager.Instance.ProgressCameraIsZoomed());
        }
    }
}
