using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes as stubs/Player registers them, with a PlayerPrefs file of the test's own.</summary>
public static class Play
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "tests-playerprefs.txt");

    /// <summary>Fresh engine and game state; the given saved values stand in the PlayerPrefs file.</summary>
    public static void Start(string scene, params (string key, object value)[] saved)
    {
        File.WriteAllLines(prefs, saved.Select(s => s.key + "\t" + (s.value is int ? "int" : "float") + "\t" + s.value));
        Engine.Reset(prefs);
        UserData.ResetData();
        UserData.mute = false;
        UserData.selectedBonuses = new[] { -1, -1, -1 };
        LevelManager.isPending = true;
        LevelManager.isPaused = false;
        Random.InitState(1);
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>"Game" as the base editor's start reaches it, with the tips off unless saved on.</summary>
    public static LevelManager Game(params (string, object)[] saved)
    {
        Start("Main Menu", saved.Concat(new (string, object)[] { ("playCount", 2), ("showTips", 0) }).GroupBy(s => s.Item1).Select(g => g.First()).ToArray());
        Click(100, 200);
        Click(707, 238);
        Assert.Equal("Game", Engine.Scene);
        return Level;
    }

    public static LevelManager Level { get { return Camera.main.GetComponent<LevelManager>(); } }

    /// <summary>Clicks where a point of the battlefield shows on the screen.</summary>
    public static void ClickAt(Vector3 world)
    {
        Vector3 v = Camera.main.WorldToViewportPoint(world);
        Click(v.x * 800, (1 - v.y) * 450);
    }

    public static void Click(float x, float y) { Program.Command(new[] { "click", x.ToString(), y.ToString() }); }
    public static void Escape() { Program.Command(new[] { "key", "Escape" }); }
    public static void Wait(float seconds) { Engine.Run(seconds); }
    public static List<string> Screen() { return Program.Screen(); }
    public static bool Shows(string text) { return Screen().Any(l => l.Contains("\"" + text.Replace("\n", "\\n") + "\"")); }
    public static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
    public static IEnumerable<string> Errors { get { return Engine.Log.Where(l => l.StartsWith("Error")); } }
}
