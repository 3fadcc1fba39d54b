// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset, ScriptableObject): only what the game calls.
// Prefabs are engine assets and are not written: loading one gives a blank placeholder (see Load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text { get { return new System.Text.UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static Dictionary<string, string[]> prefabs;
        static Dictionary<string, Type> typesByName;

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A file under Resources/ with that path (any extension) gives a TextAsset (or a blank Texture2D/AudioClip
        /// for an image or a sound); an art or sound type gives a blank one named after the path; a prefab gives a blank
        /// placeholder: a new inactive GameObject named after the path's last part, with the component asked for and those
        /// that Resources/prefabs.json lists for the path, their null object fields filled with blank objects.
        /// The same path and type give the same object again.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out Object hit) && hit != null) return hit;
            Object result = LoadNew(path, systemTypeInstance);
            if (result != null) cache[key] = result;
            return result;
        }

        static Object LoadNew(string path, Type type)
        {
            string shortName = path.Split('/').Last();
            string file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                if (file == null) return null;
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (type == typeof(Object) && (ext == ".png" || ext == ".jpg")) type = typeof(Texture2D);
                else if (type == typeof(Object) && (ext == ".wav" || ext == ".mp3" || ext == ".ogg")) type = typeof(AudioClip);
                else return new TextAsset(shortName, File.ReadAllBytes(file));
            }
            if (typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                Object asset = type.IsSubclassOf(typeof(ScriptableObject)) ? ScriptableObject.CreateInstance(type) : (Object)Cloner.NewPlain(type);
                asset.name = shortName;
                return asset;
            }
            GameObject go = Placeholder(path, shortName, type);
            if (type == typeof(Object) || type == typeof(GameObject)) return go;
            return go.GetComponent(type);
        }

        static GameObject Placeholder(string path, string name, Type asked)
        {
            GameObject go = new GameObject(name, true, false);
            var types = new List<Type>();
            if (Prefabs().TryGetValue(path, out string[] names))
                foreach (string n in names)
                {
                    Type t = TypeByName(n);
                    if (t == null) Debug.LogWarning("prefabs.json: no component class " + n + " for " + path);
                    else types.Add(t);
                }
            if (typeof(Component).IsAssignableFrom(asked) && !asked.IsAbstract && !types.Any(asked.IsAssignableFrom)) types.Insert(0, asked);
            foreach (Type t in types) Fill(go.AddComponent(t), 0);
            return go;
        }

        /// <summary>As a prefab's serialized state has them: null fields of Unity object types get a blank object named after the field;
        /// lists and arrays are empty, strings "", serializable plain objects and structs new or kept, with blank art. Of the engine's own fields only a RectTransform (a ScrollRect's content) is filled.</summary>
        static void Fill(Component c, int depth) { Fill(c, c, depth); }

        static void Fill(object target, Component owner, int depth)
        {
            if (target == null || depth > 4) return;
            foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
            {
                Type ft = f.FieldType;
                string ns = f.DeclaringType.Namespace ?? "";
                if (f.GetValue(target) != null || ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro")) continue;
                if (ft == typeof(string)) { f.SetValue(target, ""); continue; }
                if (ft.IsArray) { f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(target, Activator.CreateInstance(ft)); continue; }
                if (!typeof(Object).IsAssignableFrom(ft))
                {
                    if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && !(ft.Namespace ?? "").StartsWith("System"))
                    {
                        object plain = Cloner.NewPlain(ft);
                        f.SetValue(target, plain);
                        Fill(plain, owner, depth + 1);
                    }
                    continue;
                }
                if (ft.IsAbstract || ft == typeof(Object)) continue;
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    GameObject child = new GameObject(f.Name, true, true);
                    child.transformComponent.parentRef = owner.transform;
                    owner.transform.children.Add(child.transformComponent);
                    if (ft == typeof(GameObject)) f.SetValue(target, child);
                    else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(target, child.transform);
                    else
                    {
                        Component added = child.AddComponent(ft);
                        f.SetValue(target, added);
                        Fill(added, depth + 1);
                    }
                }
                else
                {
                    Object blank = typeof(ScriptableObject).IsAssignableFrom(ft) ? ScriptableObject.CreateInstance(ft) : (Object)Cloner.NewPlain(ft);
                    blank.name = f.Name;
                    f.SetValue(target, blank);
                }
            }
        }

        static Dictionary<string, string[]> Prefabs()
        {
            if (prefabs != null) return prefabs;
            string file = FindFile("prefabs");
            prefabs = file != null ? JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(file)) : null;
            return prefabs ?? (prefabs = new Dictionary<string, string[]>());
        }

        static Type TypeByName(string name)
        {
            if (typesByName == null)
            {
                typesByName = new Dictionary<string, Type>();
                foreach (Type t in typeof(Resources).Assembly.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t)))
                {
                    typesByName[t.FullName] = t;
                    if (!typesByName.ContainsKey(t.Name)) typesByName[t.Name] = t;
                }
            }
            return typesByName.TryGetValue(name, out Type found) ? found : null;
        }

        static string FindFile(string path)
        {
            foreach (string root in new[] { Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine("src", "Assets", "Resources") })
            {
                string full = Path.Combine(root, path);
                string dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) continue;
                string found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
                if (found != null) return found;
            }
            return null;
        }

        internal static void ClearCache()
        {
            foreach (Object o in cache.Values)
                if (o is GameObject || o is Component) EngineLoop.DestroyNow(o is Component c ? c.gameObject : o);
            cache.Clear();
        }
    }
}
