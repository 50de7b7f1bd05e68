using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the player as a user does: a new start on its own progress file, then the player's commands.
public static class Play
{
    /// <summary>
    /// Path of the progress file from the last Start. Tests pass it to Player.Start again to
    /// restart on the same progress.
    /// </summary>
    public static string Prefs;

    // prefs: "key\tvalue" lines already saved, such as "Star3\t2" for an unlocked star.
    public static void Start(params string[] prefs)
    {
        // Each Start gets a new file, so no test sees another test's progress.
        Prefs = Path.GetTempFileName();
        File.WriteAllLines(Prefs, prefs);
        Player.Start(Prefs);
    }

    public static string Run(params string[] commands)
    {
        // Returns the outputs of all the commands, joined in order.
        return string.Concat(commands.Select(Player.Run));
    }

    // From the main page into the star's track, past its tutorial.
    public static void Fly(string star)
    {
        Run("wait 25", "send MenuManager OpenStarMap", "wait 25", "send " + star + " OnClick", "send MenuManager StartGame", "wait 1");
    }

    /// <summary>
    /// The condition is checked before each frame, so the result is 0 when it already holds. The
    /// test fails once the frame limit is reached.
    /// </summary>
    public static int Until(Func<bool> condition, int frames = 3000)
    {
        int waited = 0;
        for (; !condition(); waited++)
        {
            Assert.True(waited < frames, "waited too long");
            Run("wait 1");
        }
        return waited;
    }

    public static T Get<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    public static bool Active(string path)
    {
        // GameObject.Find sees only active objects, so an inactive object counts as absent. Get
        // fails on such a path.
        return GameObject.Find(path) != null;
    }

    public static main Game { get { return MenuManager.Instance.mainManager; } }
    public static Transform Ship { get { return GameObject.Find("Ship").transform; } }
    public static StarHandler Star(string name) { return GameObject.Find(name).GetComponent<StarHandler>(); }
}
