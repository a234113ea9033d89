// Stand-in for the Unity engine: objects, components, transforms, behaviours, coroutines and the
// game clock, only the members this game's scripts call. Unity itself does not run here;
// FrameRunner plays the part of Unity's own frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and tests false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the object with its children and components; references inside the copy
        /// point at the copy's own parts. Awake runs on the copy's behaviours.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            // Awake runs here on every copied behaviour, inactive ones too, as AddComponent also
            // does. Unity runs it only on active objects and holds the rest until first
            // activation.
            foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true))
                behaviour.Call("Awake");
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is IList list)
            {
                IList copy = value is Array array ? Array.CreateInstance(array.GetType().GetElementType(), array.Length) : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (value is Array)
                        copy[i] = Remap(list[i], map);
                    else
                        copy.Add(Remap(list[i], map));
                }
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            // Takes effect at once, so the object compares null and leaves its parent immediately.
            // Unity delays destruction until the end of the frame.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                gameObject.Kill();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.Kill();
            }
            else
                obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only MonoBehaviours are searched, so a T such as Transform gives null here, unlike
            // Unity.
            return MonoBehaviour.all.OfType<T>().FirstOrDefault(b => (b as Component).gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Deactivating ends the coroutines of the object and of its children, as in Unity.
            if (value == false)
                foreach (var behaviour in GetComponentsInChildren<MonoBehaviour>(true))
                    behaviour.coroutines.Clear();
            // No OnEnable or OnDisable is called, and activating never runs a pending Awake,
            // unlike Unity.
            active = value;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                MonoBehaviour.all.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { active = active, layer = layer };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components)
                if (!(component is Transform))
                    map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
            return copy;
        }

        internal void Kill()
        {
            destroyed = true;
            foreach (Component component in components)
                component.Kill();
            foreach (Transform child in transform.children)
                child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal void Kill()
        {
            destroyed = true;
            if (this is MonoBehaviour behaviour)
                MonoBehaviour.all.Remove(behaviour);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>
        /// Keeps localPosition, so the world position moves with the new parent. Unity's SetParent
        /// keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            // Adds parent offsets only and ignores parent rotation and scale, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches direct children by name only. A path like "a/b", which Unity accepts, gives null
        /// here.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(child => child.name == childName);
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parent == null)
                return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Max(0, Math.Min(index, parent.children.Count)), this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Calls Awake, Start or Update where the script declares it.</summary>
        internal void Call(string method)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try { m.Invoke(this, null); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                    return;
                }
            }
        }

        internal bool Live => !destroyed && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        double resumeAt;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        internal void Step()
        {
            if (Time.now < resumeAt)
                return;
            // Any yield other than WaitForSeconds, a nested coroutine included, resumes at the
            // next step. Unity waits for a yielded coroutine to finish.
            if (routine.MoveNext())
                resumeAt = routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
            else
                resumeAt = double.MaxValue;
        }

        internal bool done => resumeAt == double.MaxValue;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Unity's own frame loop, which has no twin in Unity's API: each frame moves the game clock by
    /// one step, calls Start on behaviours that have not started, then Update, then resumes the
    /// coroutines that are due. Only active objects take part.
    /// </summary>
    public static class FrameRunner
    {
        public const float step = 1f / 60f;

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / step - 0.001));
            for (int i = 0; i < frames; i++)
                Frame();
        }

        static void Frame()
        {
            Time.now += step;
            Time.deltaTime = step;
            MonoBehaviour[] behaviours = MonoBehaviour.all.ToArray();
            foreach (var behaviour in behaviours)
            {
                if (behaviour.Live && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            // No LateUpdate or FixedUpdate is called, unlike Unity.
            foreach (var behaviour in behaviours)
                if (behaviour.Live)
                    behaviour.Call("Update");
            // A coroutine started during this frame's Start or Update that yields null is stepped
            // again in this same frame. Unity resumes it on the next frame.
            foreach (var behaviour in behaviours)
            {
                foreach (var coroutine in behaviour.coroutines.ToArray())
                {
                    if (behaviour.Live && behaviour.coroutines.Contains(coroutine))
                        coroutine.Step();
                }
                behaviour.coroutines.RemoveAll(coroutine => coroutine.done);
            }
        }
    }
}
