// Stand-in for the Unity engine (UnityEngine.GameObject): only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool isActive = true;
        internal bool inScene;
        internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => t == typeof(RectTransform) || Messages.WantsRectTransform(t));
            SetTransform(rect ? new RectTransform() : new Transform());
            inScene = true;
            EngineLoop.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        /// <summary>A GameObject outside the scene: Resources placeholders and Instantiate's copies before they go in.</summary>
        internal GameObject(string name, bool rect, bool active, Transform parent)
        {
            this.name = name;
            isActive = active;
            SetTransform(rect ? new RectTransform() : new Transform());
            if (parent != null) { transformComponent.parentRef = parent; parent.children.Add(transformComponent); }
        }

        internal void SetTransform(Transform t)
        {
            t.gameObjectRef = this;
            transformComponent = t;
            components.Insert(0, t);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return isActive; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parent)
                    if (!t.gameObject.isActive) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (isActive == value) return;
            bool before = activeInHierarchy;
            isActive = value;
            bool after = activeInHierarchy;
            if (before != after) Messages.HierarchyActiveChanged(this, after);
        }

        public Component AddComponent(Type componentType)
        {
            // A destroyed object gives null here, where Unity throws a MissingReferenceException.
            if (destroyed) return null;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform)) UpgradeToRectTransform();
                return transformComponent;
            }
            if (Messages.WantsRectTransform(componentType) && !(transformComponent is RectTransform)) UpgradeToRectTransform();
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            components.Add(c);
            if (activeInHierarchy) Messages.Activate(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal void UpgradeToRectTransform()
        {
            Transform old = transformComponent;
            RectTransform rt = new RectTransform();
            rt.gameObjectRef = this;
            rt.TakeOver(old);
            components[components.IndexOf(old)] = rt;
            transformComponent = rt;
            old.destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transformComponent.children.ToArray())
                foreach (GameObject go in child.gameObject.Descendants(includeInactive))
                    yield return go;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Descendants(includeInactive))
            {
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Descendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>An active GameObject by name, or by a path "A/B" (a leading '/' starts at a root).</summary>
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            string rest = string.Join("/", parts.Skip(1));
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (rootOnly && go.transform.parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
