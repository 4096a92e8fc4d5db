// Stand-in for the Unity engine: the object tree, the scripts' calls and the frame loop, written
// from the scripts' calls. The members marked host are the engine's part that the example plays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // Kept objects and their children survive a scene load.
        public static void DontDestroyOnLoad(Object target)
        {
            // Unlike Unity, which keeps only root objects, any object can be marked here; Engine's
            // Kept then spares it and everything below it.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer;

        /// <summary>host: a new active object at the scene's root.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        /// <summary>host: adding a RectTransform replaces the new object's Transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            if (c is Transform t)
            {
                Transform old = transform;
                components.Remove(old);
                transform = t;
                t.parent = old.parent;
                t.localPosition = old.localPosition;
                old.parent = null;
            }
            return c;
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// This stub only stores the flag. Unlike Unity, it runs no OnEnable or OnDisable, and a
        /// script whose object is activated gets Awake at the next Frame or scene load rather than
        /// at once.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public bool activeSelf { get { return active; } }
        /// <summary>host: active itself and all its parents.</summary>
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>host: calls that method, public or not, on each script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped without a message, where Unity's default
            // SendMessage logs an error.
            object[] args = value == null ? new object[0] : new[] { value };
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                bool was = on;
                on = value;
                // Setting enabled back to true calls no OnEnable here, unlike Unity.
                if (was && !value) Disabled();
            }
        }
        internal virtual void Disabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new KeyValuePair<float, Action>(Engine.time + time, () =>
            {
                if (this && enabled && gameObject.activeInHierarchy) Engine.Call(this, methodName, new object[0]);
            }));
        }

        internal override void Disabled() { Engine.Call(this, "OnDisable", new object[0]); }
    }

    public struct Rect
    {
        public float width;
    }

    public class Transform : Component
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.rotation * localPosition + parentT.position; }
            set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>Setting it is host: the object keeps its place in the world.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This matches one direct child by its exact name; Unity's Find also takes slash-separated
        /// paths, which give null here.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.magnitude > 1e-5f) rotation = Quaternion.LookRotation(dir);
        }
    }

    /// <summary>
    /// rect is a writable field here, while Unity's RectTransform.rect is a read-only value
    /// computed from its layout.
    /// </summary>
    public class RectTransform : Transform
    {
        /// <summary>Settable as host: the size that the scene gives it.</summary>
        public Rect rect;
    }

    /// <summary>host: the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static float time;

        /// <summary>host: drops every object, pending call and scene, and sets time running again.</summary>
        public static void Reset()
        {
            Unload(true);
            time = 0f;
            Time.timeScale = 1f;
            SceneManager.Reset();
            AndroidJavaObject.calls.Clear();
        }

        /// <summary>host: one frame of the given seconds of real time.</summary>
        public static void Frame(float seconds)
        {
            SceneManager.LoadDue();
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Wake();
            foreach (MonoBehaviour b in Scripts())
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start", new object[0]); }
            foreach (string step in new[] { "Update", "LateUpdate" })
                foreach (MonoBehaviour b in Scripts())
                    if (b.started && Live(b)) Call(b, step, new object[0]);
            foreach (var due in invokes.Where(i => i.Key <= time).OrderBy(i => i.Key).ToList())
            {
                invokes.Remove(due);
                due.Value();
            }
        }

        internal static void Unload(bool all)
        {
            foreach (GameObject go in objects.Where(o => all || !Kept(o)).ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                objects.Remove(go);
            }
        }

        static bool Kept(GameObject go) { return go.kept || (go.transform.parent != null && Kept(go.transform.parent.gameObject)); }

        // Awake for every script on an active object that has not had it.
        internal static void Wake()
        {
            foreach (MonoBehaviour b in Scripts())
                if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake", new object[0]); }
        }

        static List<MonoBehaviour> Scripts() { return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }

        static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Call(MonoBehaviour b, string name, object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> preloaded = new List<AsyncOperation>();
        static string due;

        /// <summary>host: the scene that is open now.</summary>
        public static string sceneName { get; private set; }

        /// <summary>host: the builder that makes the named scene's objects.</summary>
        public static void Register(string name, Action build) { builders[name] = build; }

        public static void LoadScene(string sceneName) { due = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            preloaded.Add(op);
            return op;
        }

        internal static void Reset()
        {
            due = null;
            sceneName = null;
            preloaded.Clear();
        }

        internal static void LoadDue()
        {
            string next = due ?? preloaded.FirstOrDefault(op => op.allowSceneActivation)?.scene;
            if (next == null) return;
            Reset();
            Engine.Unload(false);
            sceneName = next;
            // A name with no registered builder throws KeyNotFoundException here, where Unity logs
            // an error and loads nothing.
            builders[next]();
            Engine.Wake();
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation = true;
    }
}
