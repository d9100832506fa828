// A plain stand-in of the Unity engine for running these scripts here: objects, components,
// messages, coroutines and the host's frame loop. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.Video;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() where T : Object =>
            StandIn.ActiveComponents().OfType<T>().FirstOrDefault();

        public static void DestroyImmediate(Object obj)
        {
            // Only a GameObject can be passed; a component or asset fails this cast with
            // InvalidCastException, while Unity destroys those too.
            var g = (GameObject)obj;
            g.SetActive(false);
            g.transform.SetParent(null);
            g.Kill();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Copy(original, parent, position, rotation);

        static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = source.Clone(parent, source.name + "(Clone)");
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            // The copy is set active even when the original is inactive, so the hotspot prefab
            // kept hidden in Program.cs yields visible clones; Unity gives the clone the
            // original's own active state.
            copy.SetActive(true);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            StandIn.objects.Add(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!r.type.IsAbstract && GetComponent(r.type) == null) AddComponent(r.type);
            }
            if (typeof(Transform).IsAssignableFrom(type)) return MakeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            // What the inspector's serializer does: events and lists are never null.
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
                if ((list || typeof(UnityEvent).IsAssignableFrom(f.FieldType)) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            if (c is Behaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        RectTransform MakeRect()
        {
            if (transform is RectTransform done) return done;
            var old = transform;
            var rect = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            components[components.IndexOf(old)] = rect;
            rect.gameObject = this;
            transform = rect;
            rect.SetParent(old.parent);
            old.SetParent(null);
            foreach (var child in old.children.ToArray()) child.SetParent(rect);
            return rect;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Broadcast(value);
        }

        void Broadcast(bool on)
        {
            foreach (var b in components.OfType<Behaviour>().ToArray())
            {
                if (on) b.Wake(); else b.Sleep();
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.Broadcast(on);
            }
        }

        internal void Kill()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (var b in components.OfType<Behaviour>().Where(b => b.awake)) b.Send("OnDestroy");
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            StandIn.objects.Remove(this);
        }

        internal GameObject Clone(Transform parent, string cloneName)
        {
            var copy = new GameObject(cloneName);
            copy.activeSelf = false;
            if (transform is RectTransform r)
            {
                var cr = copy.MakeRect();
                cr.sizeDelta = r.sizeDelta;
                cr.anchorMin = r.anchorMin;
                cr.anchorMax = r.anchorMax;
                cr.anchoredPosition = r.anchoredPosition;
            }
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        // Every field is copied as it stands, private ones included, which Unity
                        // leaves at their defaults. Lists and other reference fields end up shared
                        // between original and clone, and references into the copied hierarchy
                        // still point at the originals; Unity copies serialized lists and remaps
                        // such references to the clones. Only UnityEvents get a list of their own.
                        f.SetValue(n, v is UnityEvent e ? e.Copy() : v);
                    }
                }
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                copy.Attach(n);
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(copy.transform, child.gameObject.name).activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true, awake, started;
        internal bool live => !destroyed && _enabled && gameObject.activeInHierarchy;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awake && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (_enabled && !destroyed) Send("OnEnable");
        }

        internal void Sleep()
        {
            if (_enabled && awake) Send("OnDisable");
            (this as MonoBehaviour)?.StopAllCoroutines();
        }

        // Engine messages are found by name, whatever their visibility.
        internal object Send(string message)
        {
            var m = GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            try
            {
                return m?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator body;
            public string name;
            public int frame;
            public float due;
        }

        readonly List<Routine> routines = new List<Routine>();

        /// <summary>
        /// This returns nothing, so the caller gets no handle to stop the routine with; Unity
        /// returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public void StartCoroutine(string methodName) => Begin((IEnumerator)Send(methodName), methodName);

        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);

        public void StopAllCoroutines() => routines.Clear();

        void Begin(IEnumerator body, string name)
        {
            var r = new Routine { body = body, name = name };
            routines.Add(r);
            Step(r);
        }

        void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds waits only for the next frame, including
            // WaitForEndOfFrame and a nested IEnumerator. Unity resumes after WaitForEndOfFrame
            // later in the same frame, and it runs a yielded IEnumerator to its end first.
            // Example: WaitForSeconds(0.5) yielded at time 1.0 resumes on the first frame whose
            // time reaches 1.4999.
            r.due = r.body.Current is WaitForSeconds w ? Time.time + w.seconds - 1e-4f : 0f;
        }

        internal void Resume()
        {
            foreach (var r in routines.ToArray())
            {
                if (routines.Contains(r) && Time.frameCount >= r.frame && Time.time >= r.due) Step(r);
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }

    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// The host's part: what the engine's player loop and a scene would do.
    /// </summary>
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static GameObject pressed;

        internal static IEnumerable<Component> ActiveComponents() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

        static List<Behaviour> Behaviours() => ActiveComponents().OfType<Behaviour>().ToList();

        public static void Frame()
        {
            Time.frameCount++;
            Input.Step();
            if (Input.GetMouseButtonDown(0))
            {
                var cam = Camera.main;
                var hits = cam == null ? new RaycastHit[0] : Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition));
                pressed = hits.Length > 0 ? hits[0].collider.gameObject : null;
                Message(pressed, "OnMouseDown");
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Message(pressed, "OnMouseUp");
                pressed = null;
            }
            foreach (var b in Behaviours())
            {
                if (!b.started && b.live)
                {
                    b.started = true;
                    if (b.Send("Start") is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
                }
            }
            foreach (var b in Behaviours())
            {
                if (b.started && b.live) b.Send("Update");
            }
            foreach (var m in Behaviours().OfType<MonoBehaviour>()) m.Resume();
            foreach (var v in Behaviours().OfType<VideoPlayer>()) v.Advance();
        }

        static void Message(GameObject target, string message)
        {
            if (target == null) return;
            foreach (var b in target.components.OfType<Behaviour>().ToArray())
            {
                if (b.live) b.Send(message);
            }
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end) Frame();
        }

        internal static void DestroyAll()
        {
            foreach (var g in objects.ToArray()) g.Kill();
            pressed = null;
        }

        public static void Clear()
        {
            DestroyAll();
            Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.values.Clear();
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.dpi = 96;
            SystemInfo.supportsGyroscope = false;
            Application.isPlaying = true;
            Application.runInBackground = false;
            SceneManagement.SceneManager.loadedScene = null;
        }
    }
}
