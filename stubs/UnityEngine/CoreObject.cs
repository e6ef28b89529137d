// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, RequireComponent, SendMessageOptions):
// written from the documented API and from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        /// <summary>
        /// Only the one-type form exists here; Unity's RequireComponent also takes two or three
        /// types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objName = "";
        internal bool destroyed;                       // destroyed objects compare equal to null (Unity's "fake null")

        public string name
        {
            get => this is Component c ? c.gameObject.objName : objName;
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }
        public int GetInstanceID() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Host.DestroyLater(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        // Objects on active GameObjects in the loaded scenes only: no assets (prefabs), no inactive objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Host.objects.ToArray())
            {
                if (!go.IsLive) continue;
                if (go is T g) found.Add(g);
                foreach (var c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        // Instantiate: copies the hierarchy (see Host.Clone) to the root of the active scene; the copy gets Awake if active.
        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept;                     // asset: a prefab the host built (outside every scene); kept: DontDestroyOnLoad
        bool active = true;
        Transform tr;

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool isAsset = false)
        {
            this.name = name; asset = isAsset;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this; components.Add(tr);
            Host.objects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when the tag isn't defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// There is no range check here; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This is a plain string comparison; Unity logs an error when the tag isn't defined.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        // In a scene (not an asset), active in its hierarchy and not destroyed: it gets messages.
        internal bool IsLive
        {
            get
            {
                for (var t = tr; t != null; t = t.parent) if (!t.gameObject.active || t.gameObject.asset) return false;
                return !destroyed;
            }
        }
        internal bool IsAsset { get { for (var t = tr; t != null; t = t.parent) if (t.gameObject.asset) return true; return false; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }
        internal void SetActiveRaw(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) { Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!"); return null; }
            if (componentType == typeof(RectTransform)) return tr as RectTransform ?? ReplaceTransform();
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name); return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.type) == null) AddComponent(rc.type);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Host.SerializedDefaults(c);
            if (c is MonoBehaviour mb) Host.Sync(mb);
            return c;
        }
        internal void Attach(Component c)
        {
            c.go = this; components.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
        }

        // A UI object's transform is a RectTransform: adding one replaces the plain Transform, keeping place, parent and children.
        RectTransform ReplaceTransform()
        {
            var rt = new RectTransform { go = this };
            rt.TakeOver(tr);
            tr.destroyed = true;
            tr = rt; components[0] = rt;
            return rt;
        }

        /// <summary>
        /// For a T that is neither a component nor an interface this returns default, whereas Unity
        /// throws an ArgumentException.
        /// </summary>
        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) return;
                found.AddRange(t.gameObject.GetComponents<T>());
                foreach (var k in t.kids.ToArray()) Walk(k);
            }
            Walk(tr);
            return found.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Host.SendMessage(this, methodName, value, options);

        // Active objects in the loaded scenes, by name or by path ("A/B"; "/A/B" when A is a root).
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = (rooted ? name.Substring(1) : name).Split('/');
            foreach (var go in Host.objects.ToArray())
            {
                if (!go.IsLive) continue;
                var t = go.tr; int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.gameObject.name == parts[i]; i--) t = t.parent;
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; if (this is MonoBehaviour mb) Host.Sync(mb); }
        }
        public bool isActiveAndEnabled => en && go.activeInHierarchy;
    }
}
