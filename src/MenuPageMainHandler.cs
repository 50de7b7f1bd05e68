/*
 * Main menu page. It plays every particle system under ParticleObject when the page switches on
 * and stops them when it switches off. Its button handlers toggle debug mode (saved in
 * PlayerPrefs), toggle the debug console, and wipe all saved prefs.
 */
using UnityEngine;

public class MenuPageMainHandler : MenuPageHandler
{
    /// <summary>
    /// Static and shared by all code; saved under "DebugModeEnable" as 1 or 0.
    /// </summary>
    public static bool DebugModeEnable = false;
    public GameObject ParticleObject;
    public GameObject DebugWinButtonObject;
    public override void SwitchOn()
    {
        // Particles are played even when base.SwitchOn ignores the call because the page is not
        // hidden.
        base.SwitchOn();
        if (ParticleObject != null)
        {
            var ps = ParticleObject.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in ps)
            {
                p.Play();
            }
        }
    }
    public void ToggleDebugMode()
    {
        DebugModeEnable = !DebugModeEnable;
        PlayerPrefs.SetInt("DebugModeEnable", DebugModeEnable ? 1 : 0);
        var tmp = transform.FindChild("DebugModeButton");
        if (tmp != null)
        {
            tmp.gameObject.SetActive(true);
            var comp = tmp.gameObject.GetComponent<UIButton>();
            if (comp != null)
            {
                // Red marks the mode as on; all three states get the same colour so hover and
                // press keep it, and UpdateColor(true) applies it at once.
                comp.defaultColor = comp.hover = comp.pressed = DebugModeEnable ? Color.red : Color.white;
                comp.UpdateColor(true);
            }
        }
    }
    public void ToggleDebugConsole()
    {
        bool v = DebugConsole.IsOpen;
        DebugConsole.IsOpen = !v;
        var tmp = transform.FindChild("DebugConsoleButton");
        if (tmp != null)
        {
            var comp = tmp.gameObject.GetComponent<UIButton>();
            if (comp != null)
            {
                // v holds the state before the toggle, so !v is the new state.
                comp.defaultColor = comp.hover = comp.pressed = !v ? Color.red : Color.white;
                comp.UpdateColor(true);
            }
        }
    }
    public void ResetProgress()
    {
        // Removes every saved key, including the debug mode flag.
        PlayerPrefs.DeleteAll();
    }
    public override void SwitchOff()
    {
        base.SwitchOff();
        if (ParticleObject != null)
        {
            var ps = ParticleObject.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in ps)
            {
                p.Stop();
            }
        }
    }
}
