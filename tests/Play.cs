using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// starts the game through example's scenes, as a player would
public static class Play
{
    /// a start of the program with the given saved data (none: a first start)
    public static void Start(bool debug = false, params (string key, object value)[] saved)
    {
        // A new prefs file for every start keeps one test's saved values out of the next.
        EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".prefs");
        EngineHost.Reset();
        foreach (var (key, value) in saved)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, value.ToString());
        }
        // The values are saved before Game.Start so that the game reads them from the file.
        PlayerPrefs.Save();
        Game.Start(EngineHost.PlayerPrefsPath, debug);
    }

    /// a returning player who finished the tutorial, with the given saved values
    public static void ReturningStart(bool debug = false, params (string key, object value)[] saved)
    {
        // First_Tutorial 0 marks the tutorial as done.
        Start(debug, saved.Append(("First_Tutorial", 0)).ToArray());
    }

    /// a returning player's round: the start window tapped away
    public static void StartRound(params (string key, object value)[] saved)
    {
        ReturningStart(false, saved);
        Assert.Equal("clicked StartWindow", Game.Click("StartWindow"));
    }

    /// runs frames until the condition holds (fails after max frames)
    public static void Until(Func<bool> condition, int max = 3000)
    {
        // The condition is checked before each frame, so a condition that already holds runs no
        // frame. max counts frames, not checks.
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < max, "condition not reached in " + max + " frames");
            Game.Wait(1);
        }
    }

    /// an instance of the prefab at the given place, as the game's spawns make one
    public static GameObject Spawn(string prefab, Vector3 position)
    {
        // as gives null when the loaded resource is not a GameObject.
        return Object.Instantiate(Resources.Load("Prefabs/" + prefab), position, Quaternion.identity) as GameObject;
    }

    public static bool On(string path)
    {
        return Game.Find(path).GetComponent<UnityEngine.UI.Button>().interactable;
    }
}
