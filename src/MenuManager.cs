/*
 * Switches the menu pages and the HUD between the main menu, star map, shop, tutorial, a run and
 * its game-over page, and keeps the one instance in Instance. A run ends through EndMenu, either
 * straight away or after LateEndMenu's delay, which Update counts down. EndMenu stops the game and
 * records a win on the selected star before showing the results. StartGame saves the selected
 * star's track and the ship type to PlayerPrefs before starting main.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;

    public main mainManager;
    public MenuPageMainHandler mainPage;
    public MenuPageProgressHandler progressPage;
    public MenuPageTutorialHandler tutorialPage;
    public MenuPageGameOverHandler gameOverPage;
    public MenuPageShopHandler shopPage;
    public GameObject hud;
    public UILabel elapsedTime_label;
    [HideInInspector]
    public bool shipCleared = true;

    /// <summary>
    /// A negative value means no end is pending.
    /// </summary>
    float EndMenuTimeRemaining = -1.0f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mainPage.SwitchOn();
    }

    void Update()
    {
        if (EndMenuTimeRemaining >= 0.0f)
        {
            EndMenuTimeRemaining -= Time.deltaTime;
            if (EndMenuTimeRemaining < 0.0f)
            {
                // With a delay of 2, EndMenu runs in the first frame that takes the total below
                // zero.
                EndMenu();
            }
        }
    }

    public static string ConvertSecToMinuteFormat(float seconds)
    {
        // Whole seconds only: 125.7 gives "2:05".
        return string.Format("{0}:{1:00}", (int)seconds / 60, (int)seconds % 60);
    }

    public void SetElapsedTime(int seconds)
    {
        elapsedTime_label.text = ConvertSecToMinuteFormat(seconds);
    }

    public void ShieldActivated()
    {
        SoundManager.PlaySFX("shield_01");
    }

    public void LateEndMenu(float delay)
    {
        // Only the first request counts; later ones leave the running countdown as it is.
        if (EndMenuTimeRemaining < 0.0f)
        {
            EndMenuTimeRemaining = delay;
        }
    }

    public void EndMenu()
    {
        EndMenuTimeRemaining = -1.0f;
        // A game that has already ended is not stopped or recorded a second time.
        if (mainManager.ended)
        {
            return;
        }
        mainManager.StopGame(false);
        hud.SetActive(false);
        if (MenuPageGameOverHandler.victory)
        {
            ProgressManager.Instance.RecordWin();
        }
        gameOverPage.SwitchOn();
    }

    public void OpenStarMap()
    {
        mainPage.SwitchOff();
        progressPage.SwitchOn();
    }

    public void CloseStarMap()
    {
        progressPage.SwitchOff();
        mainPage.SwitchOn();
    }

    public void OpenShop()
    {
        mainPage.SwitchOff();
        shopPage.SwitchOn();
    }

    public void CloseShop()
    {
        // The shop is switched off at once rather than through SwitchOff.
        shopPage.gameObject.SetActive(false);
        mainPage.SwitchOn();
    }

    // The star map's StartButton, and the game-over page's next button.
    public void StartSelectedStar()
    {
        // Only stars with a tutorial sprite go through the tutorial page; the others start at
        // once.
        if (string.IsNullOrEmpty(ProgressManager.Instance.SelectedStar.tutorial.spriteName))
        {
            StartGame();
            return;
        }
        progressPage.SwitchOff();
        gameOverPage.SwitchOff();
        tutorialPage.SwitchOn();
    }

    // The tutorial page's tap, and the game-over page's retry button.
    public void StartGame()
    {
        progressPage.SwitchOff();
        tutorialPage.SwitchOff();
        gameOverPage.SwitchOff();
        PlayerPrefs.SetInt("CurrTrack", ProgressManager.Instance.SelectedStar.track);
        PlayerPrefs.SetInt("CurrShip", main.shipType);
        hud.SetActive(true);
        mainManager.StartGame();
    }

    public void NextStar()
    {
        // If the next star is locked, lies in a locked world or does not exist, nothing happens.
        if (ProgressManager.Instance.SelectStar(ProgressManager.Instance.GetNextStar()))
        {
            StartSelectedStar();
        }
    }
}
