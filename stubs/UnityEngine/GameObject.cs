// Stand-in for UnityEngine.GameObject: a named node holding components, with active state,
// tags, layers and the component lookups the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal string sceneName;
        bool _activeSelf = true;

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            sceneName = SceneManagement.SceneManager.activeSceneName;
            AddComponentInternal(new Transform(), false);
            if (register) FramePump.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag not defined in the
        /// project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any integer is kept here, whereas Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject._activeSelf) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool nowActive = activeInHierarchy;
            if (!wasActive && nowActive) ActivateTree();
            else if (wasActive && !nowActive) DeactivateTree();
        }

        // Runs Awake and OnEnable on the components that became active.
        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.OnBecameActive();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.ActivateTree();
        }

        void DeactivateTree()
        {
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject._activeSelf) child.gameObject.DeactivateTree();
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.OnBecameInactive();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var rt = new RectTransform();
                rt.CopyFrom(transform);
                components[0] = rt;
                rt.Attach(this);
                return rt;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            return AddComponentInternal(c, true);
        }

        internal Component AddComponentInternal(Component c, bool runAwake)
        {
            components.Add(c);
            c.Attach(this);
            if (runAwake && c is MonoBehaviour mb && activeInHierarchy) mb.OnBecameActive();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (T t in GetComponentsInChildren<T>(includeInactive)) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in transform.children)
                child.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too in this stub, whereas Unity's GetComponentInParent
            // without includeInactive returns components on active GameObjects only.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.CallMessage(methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in FramePump.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (parts.Length == 1)
                {
                    if (go.name == name) return go;
                }
                else if (go.transform.parent == null && go.name == parts[0])
                {
                    Transform found = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject go in FramePump.LiveObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // As in Unity, every enabled behaviour in the tree hears OnDisable before any hears
            // OnDestroy, parent before child in each pass; the object's own components hear
            // OnDestroy while its children are still there to be found; then the children go.
            bool wasActive = activeInHierarchy;
            DisableTree();
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.OnDestroyed(wasActive);
                c.destroyed = true;
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            transform.DetachFromParent();
            destroyed = true;
            FramePump.Unregister(this);
        }

        void DisableTree()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) mb.OnBecameInactive();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DisableTree();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.OnDestroyed(activeInHierarchy);
            c.destroyed = true;
            components.Remove(c);
        }

        // Copies this object, its components and its children; map records original -> copy.
        internal GameObject CopyTree(Dictionary<object, object> map, Transform parent)
        {
            var copy = new GameObject(name, false);
            copy._activeSelf = _activeSelf;
            copy.tag = tag;
            copy.layer = layer;
            map[this] = copy;
            Transform t = (Transform)CloneShallow(transform);
            t.ResetHierarchy();
            copy.components[0] = t;
            t.Attach(copy);
            map[transform] = t;
            if (parent != null) t.SetParent(parent, false);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)CloneShallow(c);
                if (cc is MonoBehaviour mb) mb.ResetRuntimeState();
                copy.components.Add(cc);
                cc.Attach(copy);
                map[c] = cc;
            }
            FramePump.Register(copy);
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(map, t);
            return copy;
        }
    }
}
