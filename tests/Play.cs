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

    public static void Click(float x, float y) { Program.Command(new[] { "click", x.ToString(), y.ToString() }); }
    public static void Escape() { Program.Command(new[] { "key", "Escape" }); }
    public static void Wait(float seconds) { Engine.Run(seconds); }
    public static List<string> Screen() { return Program.Screen(); }
    public static bool Shows(string text) { return Screen().Any(l => l.Contains("\"" + text.Replace("\n", "\\n") + "\"")); }
    public static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
    public static IEnumerable<string> Errors { get { return Engine.Log.Where(l => l.StartsWith("Error")); } }
}
