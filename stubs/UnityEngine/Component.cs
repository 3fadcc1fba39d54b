// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef?.transformComponent; } }

        internal override string GetName() { return gameObjectRef != null ? gameObjectRef.name : base.GetName(); }
        internal override void SetName(string value) { if (gameObjectRef != null) gameObjectRef.name = value; else base.SetName(value); }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObjectRef != null && gameObjectRef.activeInHierarchy)
                {
                    if (value) Messages.Enable(mb); else Messages.Disable(mb);
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObjectRef != null && gameObjectRef.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (gameObjectRef == null || !gameObjectRef.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }
    }

    /// <summary>Unity's messages, found by reflection on the component's class (private ones and base classes included).</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int maxParams)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name, maxParams), out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams)
                        .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                    if (found != null) break;
                }
                cache[(type, name, maxParams)] = found;
                return found;
            }
        }

        /// <summary>Calls the message if the class has it; an exception is logged, as Unity does, and the frame goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        /// <summary>
        /// Picks a RectTransform by namespace or class name, where Unity goes by the class's
        /// RequireComponent attributes, so an EventSystem here gets a RectTransform that it would
        /// not get in Unity.
        /// </summary>
        internal static bool WantsRectTransform(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace != null && (t.Namespace.StartsWith("UnityEngine.UI") || t.Namespace.StartsWith("UnityEngine.EventSystems") || t.Namespace == "TMPro")
                    || t.Name == "Canvas" || t.Name == "CanvasGroup") return true;
            return false;
        }

        /// <summary>Awake (once), then OnEnable if enabled: a component on an object that is (or just became) active in hierarchy.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                EngineLoop.AddBehaviour(mb);
                Send(mb, "Awake");
            }
            if (mb.isEnabled && !mb.onEnableCalled && mb.gameObjectRef.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.onEnableCalled = true;
            Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                foreach (Component c in go.components.ToArray())
                    if (go.activeInHierarchy) Activate(c);
            }
            else
            {
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        EngineLoop.StopCoroutines(mb);
                        Disable(mb);
                    }
            }
            foreach (Transform child in go.transformComponent.children.ToArray())
                if (child.gameObject.isActive && child.gameObject.activeInHierarchy == active)
                    HierarchyActiveChanged(child.gameObject, active);
        }
    }
}
