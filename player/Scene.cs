// The scene that the Unity editor would hold, built in code: only the objects that the scripts look up and the
// fields that their components read. Pages, the HUD and the popup start switched off; MenuManager opens the main page.
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Creates the object, hangs it under the parent (none puts it at the top of the scene) and
    /// then sets whether it is active.
    /// </summary>
    static GameObject Add(string name, Transform parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Returns the new component rather than the object, so callers can set its fields directly.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Add(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Every page starts switched off, with a UIPanel whose alpha Player.Show prints.
    /// </summary>
    static T Page<T>(string name, Transform parent) where T : Component, new()
    {
        T page = Add<T>(name, parent, false);
        page.gameObject.AddComponent<UIPanel>();
        return page;
    }

    /// <summary>
    /// The button itself carries a UIButton and a UISprite; its text goes on a child named "Label",
    /// and that label is what comes back, for the caller to set its text.
    /// </summary>
    static UILabel Button(string name, Transform parent)
    {
        Add<UIButton>(name, parent).gameObject.AddComponent<UISprite>();
        return Add<UILabel>("Label", parent.Find(name));
    }

    public static void Build()
    {
        // The camera sits 20 units back from the plane the ship and stars are placed on.
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -20);

        GameObject ship = Add("Ship");
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<Collider>();
        ship.AddComponent<ShipContact>();
        // Three ship bodies, ship_01 to ship_03, all switched off. Each has the landing clip and
        // eight thrust particles, p_thrust_01 to p_thrust_08, with a sound source each.
        // GameObject.Find returns active objects only, so Show reports the ship as hidden until
        // the body of the current type is switched on.
        for (int s = 1; s <= 3; s++)
        {
            AudioSource body = Add<AudioSource>("ship_0" + s, ship.transform, false);
            body.clip = (AudioClip)Resources.Load("Sounds/landing_01", typeof(AudioClip));
            for (int i = 1; i <= 8; i++)
                Add<ParticleSystem>("p_thrust_0" + i, body.transform).gameObject.AddComponent<AudioSource>();
        }
        // Only ship_01 has a "rotate" child.
        Add("rotate", ship.transform.Find("ship_01"));
        Add<ParticleSystem>("p_damage", ship.transform).gameObject.AddComponent<AudioSource>();
        Add<ParticleSystem>("p_explosion", ship.transform);
        // The shield and "tap here" effects start switched off.
        Add("p_shield", ship.transform, false);
        Add("p_tap here", ship.transform, false);

        Transform backgrounds = Add("BackGrounds").transform;
        Add("Nebula", backgrounds);
        Add("Galaxy", backgrounds);

        main game = Add<main>("main");
        // This AudioSource is the one SoundManager.PlaySFX plays every sound through.
        Add<SoundManager>("SoundManager").gameObject.AddComponent<AudioSource>();

        // The star map: World1 open from the start, World2 opened by one astronaut.
        ProgressManager map = Add<ProgressManager>("ProgressManager");
        map.MapCamera = Add("MapCamera", map.transform).transform;
        map.MapCamera.position = new Vector3(0, 0, -30);
        // World1 stands at x -10 with five stars and World2 at x 10 with one; track counts on
        // across both worlds, so World2 holds Star6. Stars sit 3 apart in x and step between y 0
        // and y 2. Only Star1 starts unlocked and connected; World2 starts locked and opens at one
        // astronaut.
        for (int w = 1, track = 1; w <= 2; w++)
        {
            WorldHandler world = Add<WorldHandler>("World" + w, map.transform);
            world.transform.position = new Vector3(w * 20 - 30, 0, 0);
            world.gameObject.AddComponent<LineRenderer>();
            world.Locked = w > 1;
            world.AstronautsNeedToOpen = w - 1;
            for (int s = 0; s < (w == 1 ? 5 : 1); s++, track++)
            {
                StarHandler star = Add<StarHandler>("Star" + track, world.transform);
                star.transform.position = world.transform.position + new Vector3(s * 3, s % 2 * 2, 0);
                star.track = track;
                star.State = track == 1 ? StarHandler.eStarState.unlocked_connected : StarHandler.eStarState.locked;
            }
        }
        // Star1 and Star3 get tutorial sprites, so StartSelectedStar sends those two through the
        // tutorial page; Star3's uses the large tutorial.
        StarHandler first = map.transform.Find("World1/Star1").GetComponent<StarHandler>();
        first.tutorial.spriteName = "tutorial_tap";
        StarHandler sun = map.transform.Find("World1/Star3").GetComponent<StarHandler>();
        sun.tutorial.spriteName = "tutorial_sun";
        sun.tutorial.type = MenuPageTutorialHandler.TutorialType.Large;

        // Player.Show lists the children of UI Root as the pages on screen.
        Transform ui = Add("UI Root").transform;
        MenuManager menu = Add<MenuManager>("MenuManager");
        menu.mainManager = game;

        menu.mainPage = Page<MenuPageMainHandler>("MainPage", ui);
        Button("DebugModeButton", menu.mainPage.transform).text = "Debug mode";
        Button("DebugConsoleButton", menu.mainPage.transform).text = "Debug console";
        // The main page's particle object.
        menu.mainPage.ParticleObject = Add<ParticleSystem>("Stars", menu.mainPage.transform).gameObject;

        menu.progressPage = Page<MenuPageProgressHandler>("ProgressPage", ui);
        Button("StartButton", menu.progressPage.transform).text = "Start";
        Add<Animation>("Map", menu.progressPage.transform);

        menu.tutorialPage = Page<MenuPageTutorialHandler>("TutorialPage", ui);
        menu.tutorialPage.smallTutorial = Add<UISprite>("SmallTutorial", menu.tutorialPage.transform, false);
        menu.tutorialPage.largeTutorial = Add<UISprite>("LargeTutorial", menu.tutorialPage.transform, false);

        // The game-over page holds both titles, three astronaut icons under the victory title, the
        // retry and next buttons, the time labels and the new-record sprite.
        MenuPageGameOverHandler over = menu.gameOverPage = Page<MenuPageGameOverHandler>("GameOverPage", ui);
        over.gameOverTitle = Add<UISprite>("GameOverTitle", over.transform);
        over.gameOverTitle.spriteName = "title_game_over";
        over.victoryTitle = Add<UISprite>("Victory", over.transform);
        over.victoryTitle.spriteName = "title_victory";
        Transform astronauts = Add("Victory_Astronauts", over.victoryTitle.transform).transform;
        over.AstronautWinIcons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            over.AstronautWinIcons[i] = Add<UISprite>("Astronaut" + (i + 1), astronauts).gameObject;
            over.AstronautWinIcons[i].GetComponent<UISprite>().spriteName = "astronaut";
        }
        Button("RetryButton", over.transform).text = "Retry";
        Button("NextButton", over.transform).text = "Next";
        // Button returns the label, so the buttons themselves are found by name under the page.
        over.retryButton = over.transform.Find("RetryButton").GetComponent<UIButton>();
        over.nextButton = over.transform.Find("NextButton").GetComponent<UIButton>();
        over.timeGrid = Add<UIGrid>("TimeGrid", over.transform);
        over.elapsedTime_label = Add<UILabel>("ElapsedTime", over.timeGrid.transform);
        over.bestTime_label = Add<UILabel>("BestTime", over.timeGrid.transform);
        over.newRecord_sprite = Add<UISprite>("NewRecord", over.transform).gameObject;
        over.newRecord_sprite.GetComponent<UISprite>().spriteName = "new_record";
        // The record sprite starts at scale 3 and its effect lasts 0.5 seconds.
        over.recordEffect.afterScale = over.newRecord_sprite.AddComponent<TweenScale>();
        over.recordEffect.from = new Vector3(3, 3, 3);
        over.recordEffect.time = 0.5f;

        menu.shopPage = Page<MenuPageShopHandler>("ShopPage", ui);
        // Each shop button's text is its own name.
        foreach (string item in new[] { "BuyLife", "BuyFuel", "BuyHull", "Ship_01", "Ship_02", "Ship_03" })
            Button(item, menu.shopPage.transform).text = item;

        // The HUD stays off until MenuManager.StartGame switches it on; its Time label shows the
        // elapsed time.
        menu.hud = Add("HUD", ui, false);
        menu.elapsedTime_label = Add<UILabel>("Time", menu.hud.transform);

        // The shared popup background and the message popup start switched off.
        PopUpManager popUps = Add<PopUpManager>("PopUpManager", ui);
        popUps.background = Add<UISprite>("Background", popUps.transform, false).gameObject;
        Message_PopUp message = Add<Message_PopUp>("Message_PopUp", popUps.transform, false);
        message.message_label = Add<UILabel>("Message", message.transform);
        message.table = Add<UITable>("Table", message.transform);
        // The popup's three buttons sit in its table; each button field comes from the parent of
        // the label that Button returned.
        message.leftButton_label = Button("LeftButton", message.table.transform);
        message.rightButton_label = Button("RightButton", message.table.transform);
        message.middleButton_label = Button("MiddleButton", message.table.transform);
        message.left_button = message.leftButton_label.transform.parent.GetComponent<UIButton>();
        message.right_button = message.rightButton_label.transform.parent.GetComponent<UIButton>();
        message.middle_button = message.middleButton_label.transform.parent.GetComponent<UIButton>();
    }
}
