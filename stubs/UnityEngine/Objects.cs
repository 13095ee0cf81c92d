// A stand-in for the Unity engine: objects, game objects, components, transforms and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public class Object
    {
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !Gone(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (Gone(a) || Gone(b)) return Gone(a) && Gone(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Only the name is returned here; Unity's ToString appends the type in brackets, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, asset, kept;
        public string tag { get; set; }
        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (tr.par == null || tr.par.gameObject.activeInHierarchy); } }
        internal bool IsAsset { get { return asset || (tr.par != null && tr.par.gameObject.IsAsset); } }
        internal bool Live { get { return !destroyed && activeInHierarchy && !IsAsset; } }

        public void SetActive(bool value)
        {
            active = value;
            if (value && Live) foreach (Transform t in tr.Subtree()) Engine.AwakeAll(t.gameObject);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            comps.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return tr.GetComponent<T>(); }
        public AudioSource audio { get { return tr.audio; } }
        public Renderer renderer { get { return tr.renderer; } }

        public static GameObject Find(string name)
        {
            // The name is matched whole against live objects; Unity's Find also reads a name
            // containing '/' as a path down the hierarchy.
            return Engine.objects.FirstOrDefault(o => o.Live && o.name == name);
        }

        public void SendMessage(string method) { tr.SendMessage(method); }
        public void SendMessage(string method, object value) { tr.SendMessage(method, value); }
        public void SendMessage(string method, SendMessageOptions options) { tr.SendMessage(method, options); }
        public void SendMessage(string method, object value, SendMessageOptions options) { tr.SendMessage(method, value, options); }
        public void BroadcastMessage(string method, object value, SendMessageOptions options) { tr.BroadcastMessage(method, value, options); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.tr; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in go.comps) if (c is T t) return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            foreach (Transform t in transform.Subtree())
                if (t.gameObject.activeInHierarchy) { T c = t.GetComponent<T>(); if (c != null) return c; }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            foreach (Transform t in transform.Subtree())
                if (t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.comps.OfType<T>());
            return found.ToArray();
        }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public void SendMessage(string method) { Send(new[] { go }, method, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { Send(new[] { go }, method, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { Send(new[] { go }, method, null, false, options); }
        public void SendMessage(string method, object value, SendMessageOptions options) { Send(new[] { go }, method, value, true, options); }
        public void SendMessageUpwards(string method, object value, SendMessageOptions options) { Send(Upwards(), method, value, true, options); }
        public void BroadcastMessage(string method, SendMessageOptions options) { Send(Down(), method, null, false, options); }
        public void BroadcastMessage(string method, object value, SendMessageOptions options) { Send(Down(), method, value, true, options); }

        IEnumerable<GameObject> Upwards() { for (Transform t = transform; t != null; t = t.par) yield return t.gameObject; }
        IEnumerable<GameObject> Down() { return transform.Subtree().Select(t => t.gameObject).ToList(); }

        static void Send(IEnumerable<GameObject> targets, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool taken = false;
            foreach (GameObject o in targets)
            {
                if (o.destroyed || !o.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in o.comps.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo m = Engine.FindMethod(mb.GetType(), method);
                    if (m == null) continue;
                    taken = true;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) Engine.Call(mb, m, null);
                    else if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                        Engine.Call(mb, m, new[] { value });
                    else
                        Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name + ": the value " + (hasValue ? (value == null ? "null" : value.GetType().Name) : "(none)") + " does not fit its parameter");
                }
            }
            if (!taken && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls nothing on the component, while in Unity setting
        /// enabled runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float until;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this, frame = Engine.frame };
            if (Engine.Advance(co)) Engine.coroutines.Add(co);
            return co;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal Vector3 lp = Vector3.zero, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value.Normalized(); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        /// <summary>
        /// Multiplies local scales axis by axis and ignores rotation; Unity's lossyScale allows for
        /// rotated, scaled parents.
        /// </summary>
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = (par == null ? value : par.rotation.Inverse() * value).Normalized(); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform root { get { return par == null ? this : par.root; } }
        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        /// <summary>
        /// Looks only at direct children by exact name; Unity's FindChild, like Transform.Find,
        /// also follows a path separated by '/'.
        /// </summary>
        public Transform FindChild(string name) { return kids.FirstOrDefault(k => k.name == name); }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = rotation.Inverse() * (p - position), s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }
        static float Div(float a, float b) { return Math.Abs(b) < 1e-6f ? 0 : a / b; }

        internal void SetParent(Transform p, bool keepWorld)
        {
            for (Transform t = p; t != null; t = t.par) if (t == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            par?.kids.Remove(this);
            par = p;
            par?.kids.Add(this);
            if (!keepWorld) return;
            position = wp;
            rotation = wr;
            Vector3 s = p == null ? Vector3.one : p.lossyScale;
            ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
        }

        public void Translate(Vector3 t) { Translate(t, Space.Self); }
        public void Translate(Vector3 t, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * t : t;
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = lr * q;
            else rotation = q * rotation;
        }

        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform k in kids.ToList()) foreach (Transform t in k.Subtree()) yield return t;
        }
    }
}
