// Stands in for the Unity player: loads "Main Menu", runs frames at a fixed step and reads one
// command a line from standard input (click X Y, hold X Y S, key Escape, wait S, screen,
// message OBJECT METHOD [VALUE]).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    static readonly string[] holders = { "Missiles", "_Enemy Holder", "_Bonus Holder", "Buildings" };

    public static int Main()
    {
        Engine.Output = Console.WriteLine;
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Main Menu");
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try { Command(w); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("Unknown command: " + line); }
        }
        if (Engine.QuitRequested) Console.WriteLine("Quit");
        PlayerPrefs.Save();
        return 0;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Command(string[] w)
    {
        switch (w[0])
        {
            case "click": Engine.Click(F(w[1]), F(w[2])); Engine.Frame(); Engine.Frame(); break;
            case "hold": Engine.Hold(F(w[1]), F(w[2]), F(w[3])); Engine.Run(F(w[3])); break;
            case "key": Engine.Escape(); Engine.Frame(); Engine.Frame(); break;
            case "wait": Engine.Run(F(w[1])); break;
            case "screen": foreach (string s in Screen()) Console.WriteLine(s); break;
            case "message":
                GameObject target = GameObject.Find(w[1]);
                if (target == null) Console.WriteLine("No object " + w[1]);
                else if (w.Length > 3) target.SendMessage(w[2], string.Join(" ", w.Skip(3)));
                else target.SendMessage(w[2]);
                Engine.Frame();
                break;
            default: Console.WriteLine("Unknown command: " + string.Join(" ", w)); break;
        }
    }

    /// <summary>What the last frame drew, then in "Game" where each object of the holders and each
    /// shown text stands on the screen (pixels, origin top left).</summary>
    public static List<string> Screen()
    {
        var lines = new List<string> { "== " + Engine.Scene };
        lines.AddRange(Engine.Drawn);
        Camera cam = Camera.main;
        if (Engine.Scene != "Game" || cam == null) return lines;
        foreach (string holder in holders)
        {
            GameObject h = GameObject.Find(holder);
            if (h == null) continue;
            for (int i = 0; i < h.transform.childCount; i++)
            {
                Transform t = h.transform.GetChild(i);
                Vector3 v = cam.WorldToViewportPoint(t.position);
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" at ({2:0}, {3:0})", holder, t.name, v.x * 800, (1 - v.y) * 450));
            }
        }
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            GUIText text = o.GetComponent<GUIText>();
            if (text != null && text.enabled && text.text != string.Empty) lines.Add("text \"" + text.text + "\"");
        }
        return lines;
    }
}
