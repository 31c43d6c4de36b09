// Stand-in for UnityEngine's object model: Object (Unity-null, Instantiate, Destroy, Find), GameObject,
// Component, Behaviour, the serialization attributes and Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null (both == forms) and is
    /// false as a bool, as in Unity.
    /// </summary>
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed, destroyQueued;
        string objectName = "";

        public Object() { Engine.live.Add(this); }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        public override int GetHashCode() { return id; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Same(this, other as Object);
        }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        // Unity's rule: two plain nulls are equal, a destroyed object equals null, else identity.
        static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object
        { return (T)Cloner.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        { return (T)Cloner.Clone(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        { return (T)Cloner.Clone(original, parent, null, null); }

        /// <summary>Destroys the object at the end of the frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

        /// <summary>Keeps the root of the object's hierarchy across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (IsNull(go)) return;
            go.transform.root.go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Engine.FindLive(type, false);
            return found.Count > 0 ? found[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindLive(type: typeof(T), all: false).ConvertAll(o => (T)o).ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindLive(type, false).ToArray(); }
    }

    /// <summary>Objects that make up a scene: a name, a Transform, components, tag, layer, active state.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, keep;
        string tagName = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Engine.Attach(this, transform);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public string tag { get { return tagName; } set { tagName = value; } }
        public bool CompareTag(string tag) { return tagName == tag; }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT) if (!t.go.activeFlag) return false;
                return true;
            }
        }

        /// <summary>Sends OnEnable/Awake or OnDisable to the hierarchy whose active state changes.</summary>
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            if (destroyed) return;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        /// <summary>Depth-first from this object; inactive objects are skipped unless asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeFlag) return;
            foreach (Component c in g.components)
                if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in g.transform.children) Collect(child.go, includeInactive, list);
        }

        /// <summary>This object or the nearest ancestor with a T (active objects only unless asked).</summary>
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Adds a component; on an active object it gets Awake and OnEnable at once.</summary>
        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Attach(this, c);
            Cloner.FillNulls(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.AwakeAndEnable(mb);
            return c;
        }

        /// <summary>The first active object with that name, in creation order.</summary>
        public static GameObject Find(string name)
        {
            foreach (Object o in Engine.live)
                if (!o.destroyed && o is GameObject g && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    /// <summary>Anything attached to a GameObject. name and tag are the GameObject's.</summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }

        [Obsolete("Property rigidbody has been deprecated. Use GetComponent<Rigidbody2D>() instead.", true)]
        public Component rigidbody { get { throw new NotSupportedException("rigidbody property has been deprecated"); } }
        [Obsolete("Property collider has been deprecated. Use GetComponent<Collider2D>() instead.", true)]
        public Component collider { get { throw new NotSupportedException("collider property has been deprecated"); } }
    }

    /// <summary>A component that can be enabled and disabled (OnEnable/OnDisable for scripts).</summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && go != null && !destroyed && go.activeInHierarchy; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public static class Resources
    {
        /// <summary>Every live object of the type, inactive ones and prefabs included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.FindLive(typeof(T), true).ConvertAll(o => (T)o).ToArray();
        }
    }
}
