// A stand-in for the Unity engine: time, input, the application, logging, saved preferences, sound,
// and what a renderer would draw, kept as plain state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape }
    public enum CursorMode { Auto }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool fire, escapeUp;
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetButton(string name) { return name == "Fire1" && fire; }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && escapeUp; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 450 in this stub, whatever the window; Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 450; } }
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { Engine.CursorTexture = texture; }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>Hands the script to the page that hosts the game; here it is only logged.</summary>
        public static void ExternalEval(string script) { Engine.Write("ExternalEval: " + script); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Write("Error: " + message); }
    }

    /// <summary>Saved values, kept in the file that the PLAYERPREFS_FILE environment variable names
    /// (or that Engine.Reset is given).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                if (p[1] == "int") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                else values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv =>
                kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }

    // ---- assets ----

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Texture mainTexture;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string name, float value) { props[name] = value; }
        public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) ? (Color)v : Color.white; }
        public void SetColor(string name, Color value) { props[name] = value; }
        internal Material Copy()
        {
            var m = new Material { name = name, mainTexture = mainTexture };
            foreach (var kv in props) m.props[kv.Key] = kv.Value;
            return m;
        }
    }

    // ---- sound ----

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool ignoreListenerPause, ignoreListenerVolume;
        public float panLevel = 1;
        float playingUntil = -1;

        public bool isPlaying { get { return Engine.RealTime < playingUntil; } }
        public void Play() { playingUntil = Engine.RealTime + (clip ? clip.length : 1); }
        public void Stop() { playingUntil = -1; }
        /// <summary>
        /// The body is empty in this stub, so nothing is played, whereas Unity plays the given clip
        /// through this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    // ---- what a renderer would draw ----

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
    }

    public class LineRenderer : Renderer
    {
        internal readonly List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(Vector3.zero);
            if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    /// <summary>A text drawn in viewport space: its transform's x and y run from 0 to 1.</summary>
    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public int fontSize;
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
    }
}
