// The start: does the Unity host's part and no more. It builds the scene, runs frames at the fixed step and takes
// the player's input, one command a line: hold X Y [N], wait N, send OBJECT METHOD, show.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    // A new start of the player, with the progress kept in prefsFile.
    public static void Start(string prefsFile)
    {
        Engine.Reset(prefsFile);
        Scene.Build();
        Engine.Load();
        Engine.Frame();
    }

    public static string Run(string command)
    {
        string[] word = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (word.Length == 0 ? "" : word[0])
        {
            case "hold": // the pointer held at screen X,Y (from the bottom left) for N frames, then released
                Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
                Input.mouseDown = true;
                Frames(word.Length > 3 ? int.Parse(word[3]) : 1);
                Input.mouseDown = false;
                return "";
            case "wait":
                Frames(int.Parse(word[1]));
                return "";
            case "send": // a button click, as NGUI sends it
                GameObject target = GameObject.Find(word[1]);
                if (target == null)
                    return "nothing active is called " + word[1] + "\n";
                target.SendMessage(word[2]);
                return "";
            case "show":
                return Show();
            case "":
                return "";
        }
        return "unknown command: " + command + "\n";
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    // What the screen shows: the active pages with their buttons, labels and sprites, the star map, the ship.
    static string Show()
    {
        StringBuilder screen = new StringBuilder();
        Transform ui = GameObject.Find("UI Root").transform;
        for (int i = 0; i < ui.childCount; i++)
        {
            GameObject page = ui.GetChild(i).gameObject;
            if (page.GetComponentsInChildren<UIWidget>().Length == 0)
                continue;
            UIPanel panel = page.GetComponent<UIPanel>();
            screen.AppendLine(page.name + (panel == null ? "" : " (alpha " + panel.alpha.ToString("0.00") + ")"));
            foreach (UIButton button in page.GetComponentsInChildren<UIButton>())
                screen.AppendLine("  button " + button.name + (button.defaultColor.b < 1 ? ", colour " + button.defaultColor : ""));
            foreach (UILabel label in page.GetComponentsInChildren<UILabel>())
                screen.AppendLine("  label " + label.name + ": " + label.text);
            foreach (UISprite sprite in page.GetComponentsInChildren<UISprite>().Where(o => o.spriteName != ""))
                screen.AppendLine("  sprite " + sprite.name + ": " + sprite.spriteName + " (scale " + sprite.transform.localScale.x.ToString("0.00") + ")");
            if (page.name == "ProgressPage")
                foreach (StarHandler star in ProgressManager.Instance.GetComponentsInChildren<StarHandler>())
                    screen.AppendLine("  star " + star.World.name + "/" + star.name + ": " + (star.World.IsUnlocked() ? star.State.ToString() : "world locked")
                        + (star == ProgressManager.Instance.SelectedStar ? ", selected" + (ProgressManager.Instance.ProgressCameraIsZoomed() ? ", zoomed" : "") : ""));
        }
        main game = MenuManager.Instance.mainManager;
        GameObject ship = GameObject.Find("Ship");
        screen.AppendLine("Ship at " + ship.transform.position + ", speed " + ship.rigidbody.velocity.magnitude.ToString("0.0") + ", " + main.controlState
            + ", fuel " + game.fuel.ToString("0.0") + ", hull " + game.hull.ToString("0.00") + ", shield " + game.shield.ToString("0.00")
            + ", astronauts " + main.astronautCount + (GameObject.Find("Ship/ship_0" + main.shipType) == null ? ", hidden" : ""));
        return screen.ToString();
    }
}
