/*
 * Checks the menu pages, the star map, progress saving and the UI helpers through the same Play
 * helpers as the flight tests. Page fades advance one frame per "wait", and messages are sent to
 * named objects with "send". Each Start writes a new prefs file, so a test that calls Start twice
 * begins again with no progress. Player.Start(Prefs) restarts on the same file, which shows what
 * was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Wins a track by flying it with a 30-count hold and waiting for the game to end. Until fails
    /// the test after 3000 frames.
    /// </summary>
    static void Win(string star)
    {
        Fly(star);
        Run("hold 0 320 30");
        Until(() => Game.ended);
    }

    [Fact]
    public void TheStartFadesTheMainPageInWithItsParticlesAndStoresUserProgress()
    {
        Start();
        Assert.True(PlayerPrefs.HasKey("User_Progress"));
        Assert.True(Get<ParticleSystem>("MainPage/Stars").isPlaying);
        Assert.False(Active("ProgressPage") || Active("TutorialPage") || Active("GameOverPage") || Active("ShopPage") || Active("HUD"));
        Run("wait 1");
        Assert.Equal(0.02f / 0.5f, Get<UIPanel>("MainPage").alpha, 3);
        Run("wait 24");
        Assert.True(Get<MenuPageMainHandler>("MainPage").IsShow());
        Assert.Equal(1f, Get<UIPanel>("MainPage").alpha);
    }

    [Fact]
    public void APageFadesOutThroughItsPanelThenHides()
    {
        Start();
        Run("wait 25", "send MenuManager OpenStarMap", "wait 12");
        MenuPageMainHandler page = Get<MenuPageMainHandler>("MainPage");
        Assert.True(page.IsVisiblityChanging());
        Assert.InRange(Get<UIPanel>("MainPage").alpha, 0.4f, 0.6f);
        Assert.False(Get<ParticleSystem>("MainPage/Stars").isPlaying);
        // Thirteen more frames make 25, which ends the fade-out, so the page is hidden and
        // inactive.
        Run("send MenuManager CloseStarMap", "wait 13");
        Assert.True(page.IsHided() && !Active("MainPage"));
    }

    [Fact]
    public void TheMainPageTogglesDebugModeAndConsoleAndResetsProgress()
    {
        Start();
        // The starting values are read first, so the assertions hold whatever the saved debug
        // settings were.
        bool debug = MenuPageMainHandler.DebugModeEnable, console = DebugConsole.IsOpen;
        Run("send MainPage ToggleDebugMode", "send MainPage ToggleDebugConsole");
        Assert.Equal(!debug, MenuPageMainHandler.DebugModeEnable);
        // The saved flag is 1 while debug mode is on.
        Assert.Equal(debug ? 0 : 1, PlayerPrefs.GetInt("DebugModeEnable"));
        // A button is red while its mode is on and white while it is off.
        Assert.Equal(debug ? Color.white : Color.red, Get<UISprite>("MainPage/DebugModeButton").color);
        Assert.Equal(!console, DebugConsole.IsOpen);
        Assert.Equal(console ? Color.white : Color.red, Get<UISprite>("MainPage/DebugConsoleButton").color);
        Run("send MainPage ResetProgress");
        Assert.False(PlayerPrefs.HasKey("User_Progress"));
    }

    [Fact]
    public void TheShopOpensReportsItsButtonsAndGoesBack()
    {
        Start();
        Run("wait 25", "send MenuManager OpenShop", "wait 25");
        Assert.True(Active("ShopPage") && !Active("MainPage"));
        // Console output is captured because the shop buttons only write their own names, one per
        // line.
        StringWriter log = new StringWriter();
        TextWriter output = Console.Out;
        Console.SetOut(log);
        Run("send ShopPage BuyFuel", "send ShopPage Ship_02");
        // The real output is restored before the assertion, so a failed assertion doesn't leave
        // Console redirected.
        Console.SetOut(output);
        Assert.Equal("BuyFuel\nShip_02\n", log.ToString());
        Run("send MenuManager CloseShop", "wait 1");
        Assert.True(Active("MainPage") && !Active("ShopPage"));
    }

    [Fact]
    public void OnlyAnUnlockedStarOfAnOpenWorldIsChosenAndZoomedOn()
    {
        // Only Star6 is saved as unlocked. Its world stays closed, and Star2 is locked, so neither
        // click selects a star.
        Start("Star6\t2");
        Run("wait 25", "send MenuManager OpenStarMap", "wait 25");
        Assert.Equal("open", Get<Animation>("ProgressPage/Map").playing);
        Assert.False(Active("ProgressPage/StartButton"));
        Run("send Star2 OnClick", "send Star6 OnClick", "wait 1");
        Assert.Null(ProgressManager.Instance.SelectedStar);
        Assert.False(Active("ProgressPage/StartButton"));
        Run("send Star1 OnClick", "wait 1");
        Assert.Equal(Star("Star1"), ProgressManager.Instance.SelectedStar);
        Assert.True(Get<WorldHandler>("World1").WorldIsZoomed && Active("ProgressPage/StartButton"));
        Run("send ProgressManager ZoomOut", "wait 1");
        Assert.False(Active("ProgressPage/StartButton"));
        Run("send MenuManager CloseStarMap");
        Assert.Equal("close", Get<Animation>("ProgressPage/Map").playing);
    }

    [Fact]
    public void AStarShowsItsTutorialAndATapStartsTheGame()
    {
        Start("Star3\t2");
        Run("wait 25", "send MenuManager OpenStarMap", "wait 25", "send Star3 OnClick", "send MenuManager StartSelectedStar", "wait 25");
        // Star3 is the sun track and shows the large sun tutorial.
        Assert.Equal("tutorial_sun", Get<UISprite>("TutorialPage/LargeTutorial").spriteName);
        Assert.False(Active("TutorialPage/SmallTutorial") || Active("HUD"));
        Run("send MenuManager StartGame", "wait 1");
        Assert.True(Active("HUD") && !Game.ended);
        // Starting the game saves the track number as CurrTrack.
        Assert.Equal(3, PlayerPrefs.GetInt("CurrTrack"));

        // A new Start with no prefs has Star1 show the small tutorial instead.
        Start();
        Run("wait 25", "send MenuManager OpenStarMap", "wait 25", "send Star1 OnClick", "send MenuManager StartSelectedStar", "wait 25");
        Assert.True(Active("TutorialPage/SmallTutorial") && !Active("TutorialPage/LargeTutorial"));
    }

    [Fact]
    public void AWinDocksShowsTheRecordAfterTheAstronautsAndOpensTheNextStarAndWorld()
    {
        Start("Star2\t2");
        Fly("Star2");
        Run("hold 0 320 30");
        Until(() => main.controlState == main.controlStates.Docking);
        Assert.Equal("landing_01", Get<AudioSource>("SoundManager").clip.name);
        Until(() => Game.ended);
        // At the end of a win the ship has been scaled down.
        Assert.True(Ship.localScale.x < 1);
        Assert.Equal("Time: " + MenuManager.ConvertSecToMinuteFormat(main.elapsedTime), Get<UILabel>("GameOverPage/TimeGrid/ElapsedTime").text);
        // The best time and the new-record badge stay hidden at first. The astronaut figures show
        // the one astronaut picked up on Star2.
        Assert.False(Active("GameOverPage/TimeGrid/BestTime") || Active("GameOverPage/NewRecord"));
        Assert.True(Active("Victory/Victory_Astronauts/Astronaut1") && !Active("Victory/Victory_Astronauts/Astronaut2"));
        // The record badge appears 51 frames later, and its TweenScale runs after 26 more.
        Run("wait 51");
        Assert.True(Active("GameOverPage/NewRecord"));
        Run("wait 26");
        Assert.True(Get<TweenScale>("GameOverPage/NewRecord").enabled);

        Assert.Equal(main.elapsedTime, Star("Star2").BestElapsedTime);
        Assert.Equal(1, Star("Star2").Astronauts);
        Assert.True(Star("Star3").IsUnlocked());
        // Winning Star2 unlocks Star3 and World2, and saves Star6 as connected.
        Assert.True(Get<WorldHandler>("World2").IsUnlocked() && Star("Star6").State == StarHandler.eStarState.unlocked_connected);
    }

    [Fact]
    public void TheNextStarsLineGrowsThenItIsSavedAsConnected()
    {
        Start();
        Win("Star1");
        LineRenderer line = Get<LineRenderer>("World1");
        // Star2 is unlocked by the win but not connected until its line has finished growing.
        Assert.True(Star("Star2").IsUnconnected());
        Run("wait 25");
        Assert.Equal(2, line.positions.Length);
        // After 25 frames the line's end is between the two stars, at least 0.1 from each.
        Assert.InRange(line.positions[1].x, Star("Star1").transform.position.x + 0.1f, Star("Star2").transform.position.x - 0.1f);
        Run("wait 27");
        Assert.True(Vector3.Distance(Star("Star2").transform.position, line.positions[1]) < 0.001f);
        // Once the end reaches Star2, the connected state is saved as the enum's int value under
        // the star's name.
        Assert.Equal((int)StarHandler.eStarState.unlocked_connected, PlayerPrefs.GetInt("Star2"));
    }

    [Fact]
    public void RetryKeepsTheBestTimeAndNextPlaysTheNextStar()
    {
        Start();
        Win("Star1");
        float best = Star("Star1").BestElapsedTime;
        // The retry uses a 20-count hold instead of Win's 30, so this run doesn't set a better
        // time and the best is kept.
        Run("wait 25", "send MenuManager StartGame", "wait 1", "hold 0 320 20");
        Until(() => Game.ended);
        Assert.Equal(best, Star("Star1").BestElapsedTime);
        Assert.Equal("Best time: " + MenuManager.ConvertSecToMinuteFormat(best), Get<UILabel>("GameOverPage/TimeGrid/BestTime").text);
        Run("wait 60");
        Assert.False(Active("GameOverPage/NewRecord"));
        Run("send MenuManager NextStar", "wait 1");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrTrack"));
        Assert.False(Game.ended);
    }

    [Fact]
    public void ProgressSurvivesARestartAndIsWipedByTheReset()
    {
        Start();
        Win("Star1");
        // Restarting on the same prefs file keeps the unlock won on Star1.
        Player.Start(Prefs);
        Assert.True(Star("Star2").IsUnlocked());
        Run("send MainPage ResetProgress");
        Player.Start(Prefs);
        Assert.False(Star("Star2").IsUnlocked());
    }

    [Fact]
    public void TheMessagePopUpShowsLocalizedButtonsAndEachRunsItsCallbackAndCloses()
    {
        Start();
        // The pop-up is reached through its parent's transform because GameObject.Find only
        // returns active objects.
        Message_PopUp popUp = GameObject.Find("UI Root").transform.Find("PopUpManager/Message_PopUp").GetComponent<Message_PopUp>();
        // Both arrays are indexed by the enum's int value. Each entry gives a mode's button labels
        // in order and the button clicked for it.
        string[] labels = { "OK", "OK,Cancel", "Yes,No", "Rate it,No,Later" }, clicks = { "Left", "Right", "Left", "Middle" };
        foreach (Message_PopUp.eButtonMode mode in Enum.GetValues(typeof(Message_PopUp.eButtonMode)))
        {
            string clicked = "";
            // Each callback appends its own name, so clicked equals one name only if exactly that
            // callback ran once.
            popUp.Initialize(mode, "Sure?", () => clicked += "Left", () => clicked += "Right", () => clicked += "Middle");
            popUp.Show();
            // The background is turned on by hand so the test can check that clicking hides it.
            PopUpManager.Instance.background.SetActive(true);
            Run("wait 1");
            Assert.False(popUp.table.enabled);
            Assert.Equal("Sure?", popUp.message_label.text);
            // The first label of each button is joined in child order and compared with the
            // expected list.
            Assert.Equal(labels[(int)mode], string.Join(",", popUp.GetComponentsInChildren<UIButton>().Select(o => o.GetComponentsInChildren<UILabel>()[0].text)));
            Run("send Message_PopUp On" + clicks[(int)mode] + "Button_Clicked");
            Assert.Equal(clicks[(int)mode], clicked);
            Assert.False(popUp.isShowing || Active("Message_PopUp") || Active("PopUpManager/Background"));
        }
    }

    [Fact]
    public void SoundEffectsPlayByNameOrByClip()
    {
        Start();
        SoundManager.PlaySFX("collision_01");
        Assert.Equal("collision_01", Get<AudioSource>("SoundManager").clip.name);
        AudioClip clip = new AudioClip();
        SoundManager.PlaySFX(clip, false);
        // Assert.Same checks that the given clip object itself is played.
        Assert.Same(clip, Get<AudioSource>("SoundManager").clip);
    }

    [Fact]
    public void NGUIExtensionsOffsetDepthsAndPlaceAWorldPointOnTheGUI()
    {
        Start();
        NGUIExtensions.SetDepthRecursively(GameObject.Find("MainPage").transform, 5);
        // Sprites below the page get the depth given at the root.
        Assert.Equal(5, Get<UISprite>("MainPage/DebugConsoleButton").depth);
        UICamera gui = new GameObject("GUI Camera").AddComponent<UICamera>();
        gui.gameObject.AddComponent<Camera>().orthographic = true;
        gui.transform.position = new Vector3(1, 2, 0);
        // The world origin maps onto the GUI camera's own position.
        Assert.Equal(new Vector3(1, 2, 0), NGUIExtensions.ConvertWorldPositionToNGUIPosition(Vector3.zero, Camera.main, gui));
        // The point (100, 100, 0) lands 960/640 = 1.5 to the right of and 1 above the camera's
        // position.
        Assert.Equal(new Vector3(1 + 960f / 640, 3, 0), NGUIExtensions.ConvertWorldPositionToNGUIPosition(new Vector3(100, 100, 0), Camera.main, gui));
    }

    [Fact]
    public void TimesShowAsMinutesAndSeconds()
    {
        // Fractions of a second are dropped, and seconds are padded to two digits: 123 s is 2
        // minutes and 3 seconds.
        Assert.Equal("0:05", MenuManager.ConvertSecToMinuteFormat(5.9f));
        Assert.Equal("2:03", MenuManager.ConvertSecToMinuteFormat(123f));
    }
}
