// Stand-in for the Unity engine's Instantiate: copies a GameObject tree with its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object asset;
                if (original is ScriptableObject)
                {
                    asset = ScriptableObject.CreateInstance(original.GetType());
                    CopyFields(original, asset, new Dictionary<object, object>(), 0);
                }
                else asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, map, parent);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            copy.name = src.name + "(Clone)";
            // Resources placeholders are kept inactive only so that they never run; Unity's prefabs are active, so their copy is.
            if (!src.inScene) copy.isActive = true;

            Transform t = copy.transformComponent;
            if (parent == null ? src.transformComponent.parentRef != null : worldSpace)
            {
                t.position = src.transformComponent.position;
                t.rotation = src.transformComponent.rotation;
            }
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go.inScene = true;
                EngineLoop.Register(go);
            }
            if (copy.activeInHierarchy) Messages.HierarchyActiveChanged(copy, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, Transform parent)
        {
            Transform st = src.transformComponent;
            GameObject g = new GameObject(src.name, st is RectTransform, src.isActive, parent);
            Transform gt = g.transformComponent;
            gt.localPos = st.localPos; gt.localRot = st.localRot; gt.localScl = st.localScl;
            if (st is RectTransform sr && gt is RectTransform gr)
            {
                gr.anchorMin = sr.anchorMin; gr.anchorMax = sr.anchorMax; gr.pivot = sr.pivot; gr.sizeDelta = sr.sizeDelta;
            }
            map[src] = g;
            map[st] = gt;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectRef = g;
                if (c is Behaviour b) ((Behaviour)nc).isEnabled = b.isEnabled;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
                if (!child.gameObject.destroyed) CloneTree(child.gameObject, map, gt);
            return g;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        /// <summary>What Unity serializes: public fields and [SerializeField] ones (not [NonSerialized], not readonly);
        /// the engine stand-ins' own state (UnityEngine.*, TMPro) is copied whole.</summary>
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            string ns = f.DeclaringType.Namespace ?? "";
            if (ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro")) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Serialized(f)) yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                if (TryCopy(f.GetValue(src), f.FieldType, map, depth, out object v)) f.SetValue(dst, v);
        }

        /// <summary>A value as Unity's copy gives it: references into the copied tree point into the copy, lists and
        /// serializable plain objects are copied, delegates and other runtime objects are not (the fresh object keeps its own).</summary>
        static bool TryCopy(object value, Type fieldType, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = value;
            // A null plain field gives false, so the fresh object keeps what its own constructor
            // set; Unity's copy holds a new empty instance for a null field of a serializable
            // class.
            if (value == null) return typeof(Object).IsAssignableFrom(fieldType);
            if (value is Object o) { if (map.TryGetValue(o, out object m)) copy = m; return true; }
            if (value is Delegate) return false;
            Type type = value.GetType();
            // Structs are copied whole, so an Object reference inside a struct still points at the
            // original, where Unity remaps it into the copy; Unity also copies only [Serializable]
            // structs, but here every struct is copied.
            if (type.IsValueType || value is string) return true;
            if (depth >= 10) return false;
            if (value is Array arr)
            {
                Type et = type.GetElementType();
                Array na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (TryCopy(arr.GetValue(i), et, map, depth + 1, out object e)) na.SetValue(e, i);
                copy = na;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList nl = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    if (TryCopy(item, et, map, depth + 1, out object e)) nl.Add(e);
                copy = nl;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                copy = NewPlain(type);
                CopyFields(value, copy, map, depth + 1);
                return true;
            }
            return false;
        }

        internal static object NewPlain(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }
    }
}
