// A stand-in for the Unity engine: the frame loop, scene loading, cloning and destroying, and the
// few calls that the host (stubs/Player and the tests) uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the imitated engine for a host that registers scene builders, calls Reset and
    /// LoadScene, then steps with Frame or Run while feeding input through Click, Hold and Escape.
    /// Each frame advances time by a fixed step, starts and updates live behaviours, resumes
    /// coroutines, runs GUI passes, carries out due destroys and then any pending scene load. Awake
    /// calls queue while a scene builds and run when it ends, and clones copy the object tree and
    /// remap references within it.
    /// </summary>
    public static class Engine
    {
        /// <summary>Seconds of game time a frame lasts at time scale 1.</summary>
        public const float Step = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static List<Component> awakeQueue;
        internal static string pendingLevel;
        static Vector2? click;
        static float holdUntil = -1;
        static bool escape;

        /// <summary>Every line the game logged (Debug.Log, print, errors, page scripts), in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Where each log line goes as it is written; the player prints it.</summary>
        public static Action<string> Output = s => { };
        /// <summary>What the last frame's GUI drew: one line per label, button, toggle, slider and texture.</summary>
        public static List<string> Drawn = new List<string>();
        public static string Scene { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static Texture2D CursorTexture { get; internal set; }
        public static float RealTime { get; private set; }

        /// <summary>Every object that stands, scene objects and assets alike.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        internal static void Write(string line) { Log.Add(line); Output(line); }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Marks an object built for a scene as an asset: it takes no part until cloned.</summary>
        public static GameObject Asset(GameObject go) { go.asset = true; return go; }

        /// <summary>Clears every object, PlayerPrefs and the engine's own state, and reads PlayerPrefs
        /// from the given file, else from the one that PLAYERPREFS_FILE names (playerprefs.txt).</summary>
        public static void Reset(string prefsFile = null)
        {
            prefsFile = prefsFile ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear(); coroutines.Clear(); destroys.Clear(); Log.Clear(); Drawn.Clear();
            frame = 0; pendingLevel = null; click = null; holdUntil = -1; escape = false; RealTime = 0;
            QuitRequested = false; CursorTexture = null; Scene = null;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            AudioListener.volume = 1; AudioListener.pause = false;
            Input.mouse = Vector3.zero;
            PlayerPrefs.Load(prefsFile);
        }

        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
            foreach (GameObject o in objects.ToList()) if (!o.tr.root.gameObject.kept) Kill(o);
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => !c.owner);
            Scene = name;
            Write("Scene: " + name);
            awakeQueue = new List<Component>();
            try { build(); }
            finally
            {
                var queued = awakeQueue;
                awakeQueue = null;
                foreach (Component c in queued) if (c && c.go.Live) AwakeOne(c);
            }
        }

        /// <summary>A left click at (x, y) on the 800x450 screen, origin top left, in the next frame.</summary>
        public static void Click(float x, float y) { click = new Vector2(x, y); Input.mouse = new Vector3(x, Screen.height - y, 0); }
        public static void Hold(float x, float y, float seconds) { Input.mouse = new Vector3(x, Screen.height - y, 0); holdUntil = RealTime + seconds; }
        public static void Escape() { escape = true; }

        /// <summary>Runs frames for the given real seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            float end = RealTime + seconds - Step / 2;
            do Frame(); while (RealTime < end && !QuitRequested);
        }

        /// <summary>
        /// Real time grows by a fixed 0.02 seconds a frame, unlike Unity, which measures each
        /// frame; this loop itself calls Start, Update and OnGUI but no LateUpdate.
        /// </summary>
        public static void Frame()
        {
            frame++;
            RealTime += Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.fire = click != null || RealTime <= holdUntil + Step / 2;
            Input.escapeUp = escape;
            escape = false;

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.enabled) { mb.started = true; Invoke(mb, "Start"); }

            Physics.Simulate();

            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabled && mb.go.Live) Invoke(mb, "Update");

            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner || !co.owner.go.Live) { coroutines.Remove(co); continue; }
                if (co.frame == frame || Time.time < co.until) continue;
                if (!Advance(co)) coroutines.Remove(co);
            }

            GUI.click = click;
            click = null;
            Event.current = new Event();
            // Unity sends OnGUI a Layout event before each event; here there is only a MouseDown
            // pass on a click, then a Repaint pass.
            if (GUI.click != null)
            {
                Event.current.type = EventType.MouseDown;
                GUIPass();
            }
            GUI.click = null;
            Event.current.type = EventType.Repaint;
            GUI.drawn = new List<string>();
            GUIPass();
            Drawn = GUI.drawn;
            GUI.drawn = null;

            foreach (var d in destroys.ToList())
                if (d.Key <= Time.time) { destroys.Remove(d); Kill(d.Value); }
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => !c.owner);

            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
            if (QuitRequested) PlayerPrefs.Save();
        }

        static void GUIPass()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && mb.go.Live) { GUI.matrix = new Matrix4x4(); Invoke(mb, "OnGUI"); }
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToList())
                if (o.Live) list.AddRange(o.comps.OfType<MonoBehaviour>());
            return list;
        }

        internal static bool Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); return false; }
            if (!more) return false;
            co.frame = frame;
            // Only WaitForSeconds delays a coroutine here; any other yielded value resumes it the
            // next frame, while Unity makes a coroutine that yields a Coroutine wait for that one
            // to end.
            var wait = co.routine.Current as WaitForSeconds;
            co.until = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Invoke(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null && m.GetParameters().Length == args.Length) Call(mb, m, args);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        internal static void Added(Component c)
        {
            if (awakeQueue != null) awakeQueue.Add(c);
            else if (c.go.Live) AwakeOne(c);
        }

        internal static void AwakeAll(GameObject o)
        {
            foreach (Component c in o.comps.ToList()) AwakeOne(c);
        }

        static void AwakeOne(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || !mb.go.Live) return;
            mb.awoken = true;
            Invoke(mb, "Awake");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        static void Kill(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.tr.Subtree().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.comps) c.destroyed = true;
                    t.gameObject.destroyed = true;
                }
                go.tr.par?.kids.Remove(go.tr);
            }
            else if (obj is Transform tr) Kill(tr.gameObject);
            else if (obj is Component c) { c.destroyed = true; c.go.comps.Remove(c); }
            else obj.destroyed = true;
        }

        // ---- cloning ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject dst = CloneTree(src, map);
            dst.name = src.name + "(Clone)";
            dst.tr.lp = position ?? src.tr.position;
            dst.tr.lr = (rotation ?? src.tr.rotation).Normalized();
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (awakeQueue != null) awakeQueue.AddRange(map.Values.OfType<Component>());
            else foreach (Transform t in dst.tr.Subtree().ToList()) if (t.gameObject.Live) AwakeAll(t.gameObject);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.active = src.active;
            map[src] = dst;
            map[src.tr] = dst.tr;
            dst.tr.lp = src.tr.lp; dst.tr.lr = src.tr.lr; dst.tr.ls = src.tr.ls;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = dst;
                dst.comps.Add(copy);
                map[c] = copy;
            }
            foreach (Transform k in src.tr.kids)
            {
                GameObject child = CloneTree(k.gameObject, map);
                child.tr.par = dst.tr;
                dst.tr.kids.Add(child.tr);
            }
            return dst;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Game scripts get only their public fields copied, so a private
                    // [SerializeField] field that Unity's Instantiate copies keeps its default in
                    // the clone.
                    if (!engineType && !f.IsPublic) continue;
                    object v = f.GetValue(from);
                    bool plain = v == null || v is string || v.GetType().IsValueType || v is Object || v is Array;
                    if (!plain && !f.IsPublic) continue;
                    f.SetValue(to, CopyValue(v, map));
                }
        }

        /// <summary>
        /// Unity deep-copies serialized lists and [Serializable] objects; here only arrays get new
        /// copies, and a List or other class object stays shared between original and clone.
        /// </summary>
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Material m) return m.Copy();
            if (v is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            return v;
        }
    }
}
