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
        /// that Resources/prefabs.json lists for the path, their null object fields filled with blank objects, and the children it lists.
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
                return type.IsAbstract ? null : BlankAsset(type, shortName);
            GameObject go = Placeholder(path, shortName, type);
            if (type == typeof(Object) || type == typeof(GameObject)) return go;
            return go.GetComponent(type);
        }

        static GameObject Placeholder(string path, string name, Type asked)
        {
            GameObject go = new GameObject(name, true, false, null);
            List<Type> types = Listed(path);
            if (typeof(Component).IsAssignableFrom(asked) && !asked.IsAbstract && !types.Any(asked.IsAssignableFrom)) types.Insert(0, asked);
            foreach (Type t in types) Fill(go.AddComponent(t), path, 0);
            Children(go, path, 0);
            return go;
        }

        /// <summary>A key path/Name that names no field of the part's components is a child that no field points to (its own keys path/Name/Name its children).</summary>
        static void Children(GameObject go, string path, int depth)
        {
            var fields = new HashSet<string>(go.components.SelectMany(c => Cloner.SerializedFields(c.GetType())).Select(f => f.Name));
            foreach (string key in Prefabs().Keys.Where(k => k.StartsWith(path + "/") && k.IndexOf('/', path.Length + 1) < 0 && !k.Contains('#') && !fields.Contains(k.Substring(path.Length + 1))))
            {
                GameObject child = new GameObject(key.Substring(path.Length + 1), true, true, go.transform);
                foreach (Type t in Listed(key)) Fill(child.AddComponent(t), key, depth + 1);
                Children(child, key, depth + 1);
            }
        }

        /// <summary>The components that prefabs.json lists for a prefab path, or for a part of it named by its fields (path/field/field).</summary>
        static List<Type> Listed(string path)
        {
            var types = new List<Type>();
            if (Prefabs().TryGetValue(path, out string[] names))
                foreach (string n in names.Where(n => !n.Contains('*') && !n.Contains('/') && !n.StartsWith("!") && !n.StartsWith("-")))
                {
                    Type t = TypeByName(n);
                    if (t == null) Debug.LogWarning("prefabs.json: no component class " + n + " for " + path);
                    else types.Add(t);
                }
            return types;
        }

        /// <summary>As a prefab's serialized state has them: null fields of Unity object types get a blank object named after the field;
        /// lists and arrays of art hold one blank piece, other lists and arrays are empty, unless prefabs.json gives "field*N" for the path (then N blank parts; plain entries with an enum field hold its values in order), strings "", serializable plain objects and structs new or kept, with blank art. Of the engine's own fields only a RectTransform (a ScrollRect's content) is filled.
        /// A key of prefabs.json that names a component class holds for that class's fields wherever it is placed: "field*0" (a field
        /// that the game's own code assigns stays empty), "container/field" (the field's part lies inside the container's), "!field"
        /// (the field's part starts hidden), and a key "Class/field" lists that part's components.</summary>
        static void Fill(Component c, string path, int depth)
        {
            Fill(c, c, path, depth);
            // A key that names a component class lists the components that go with it on a part for which prefabs.json lists none.
            if (Listed(path).Count == 0)
                foreach (Type t in Listed(c.GetType().Name).Where(t => c.gameObject.GetComponent(t) == null)) Fill(c.gameObject.AddComponent(t), path, depth);
            // "container/field": the part of that field lies inside the container part that the component shows and hides for it.
            foreach (string[] pair in Entries(path, c.GetType()).Where(n => n.Contains('/')).Select(n => n.Split('/')))
            {
                GameObject container = Part(c, pair[0]), part = Part(c, pair[1]);
                if (container != null && part != null) part.transform.SetParent(container.transform, false);
            }
        }

        /// <summary>The entries that prefabs.json gives for a prefab path and for the component classes (TYPE and its bases) that hold the fields.</summary>
        static IEnumerable<string> Entries(string path, Type type)
        {
            var keys = new List<string> { path };
            for (Type t = type; t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType) keys.Add(t.Name);
            return keys.SelectMany(k => Prefabs().TryGetValue(k, out string[] names) ? names : new string[0]);
        }

        /// <summary>The object of the part that the field NAME of C holds, or null.</summary>
        static GameObject Part(Component c, string name)
        {
            object v = Cloner.SerializedFields(c.GetType()).FirstOrDefault(f => f.Name == name)?.GetValue(c);
            return v as GameObject ?? (v as Component)?.gameObject;
        }

        static void Fill(object target, Component owner, string path, int depth)
        {
            if (target == null || depth > 4) return;
            foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
            {
                // "field*0": a field that the game's own code assigns stays empty.
                if (Entries(path, f.DeclaringType).Contains(f.Name + "*0")) continue;
                Type ft = f.FieldType;
                string ns = f.DeclaringType.Namespace ?? "";
                object v = f.GetValue(target);
                if ((v != null && !ft.IsValueType && ListSize(path, f.Name) == 0) || ((ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro")) && ft != typeof(RectTransform))) continue;
                if (ft == typeof(string)) { f.SetValue(target, ""); continue; }
                Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (et != null)
                {
                    bool art = typeof(Object).IsAssignableFrom(et) && !typeof(Component).IsAssignableFrom(et) && et != typeof(GameObject) && !et.IsAbstract && et != typeof(Object);
                    int size = ListSize(path, f.Name);
                    var items = Array.CreateInstance(et, size > 0 ? size : art ? 1 : 0);
                    for (int i = 0; art && i < items.Length; i++) items.SetValue(Described(BlankAsset(et, f.Name), owner, path + "/" + f.Name + "#" + i), i);
                    for (int i = 0; i < size && !art; i++)
                    {
                        bool plain = !typeof(Object).IsAssignableFrom(et);
                        object item = plain ? Cloner.NewPlain(et) : Child(et, f.Name + i, owner, path + "/" + f.Name, depth);
                        if (plain) Fill(item, owner, path + "/" + f.Name, depth + 1);
                        // A list of plain entries with an enum field is keyed by it: entry i is for the enum's i-th value.
                        if (plain) foreach (FieldInfo key in Cloner.SerializedFields(et).Where(k => k.FieldType.IsEnum && i < Enum.GetValues(k.FieldType).Length)) key.SetValue(item, Enum.GetValues(key.FieldType).GetValue(i));
                        items.SetValue(item, i);
                    }
                    f.SetValue(target, ft.IsArray ? items : Activator.CreateInstance(ft, items));
                    continue;
                }
                if (!typeof(Object).IsAssignableFrom(ft))
                {
                    string tns = ft.Namespace ?? "";
                    if (!ft.IsAbstract && !ft.IsEnum && ft.IsDefined(typeof(SerializableAttribute), false) && !tns.StartsWith("System") && (ft.IsClass || !tns.StartsWith("UnityEngine")))
                    {
                        object plain = v ?? Cloner.NewPlain(ft);
                        Fill(plain, owner, path, depth + 1);
                        f.SetValue(target, plain);
                    }
                    continue;
                }
                if (ft.IsAbstract || ft == typeof(Object)) continue;
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    // A part that the owner's own object carries (listed before it: a menu button's own Button) is that part; one
                    // that the prefab's root carries (a child's link back to its engine) is that root part.
                    bool engine = (ft.Namespace ?? "").StartsWith("UnityEngine") || (ft.Namespace ?? "").StartsWith("TMPro");
                    Component up = ft == typeof(GameObject) || owner.GetType() == ft || typeof(Transform).IsAssignableFrom(ft) ? null : owner.gameObject.GetComponent(ft) ?? (engine ? null : owner.transform.root.gameObject.GetComponent(ft));
                    if (up != null) { f.SetValue(target, up); continue; }
                    // A prefab of the owner's own kind is an asset: an inactive object outside the hierarchy.
                    bool asset = ft == owner.GetType();
                    // "!field": a part that the game's own code shows when its moment comes starts hidden.
                    bool hidden = Entries(path, f.DeclaringType).Contains("!" + f.Name);
                    GameObject child = new GameObject(f.Name, true, !asset && !hidden, asset ? null : owner.transform);
                    if (ft == typeof(GameObject)) f.SetValue(target, child);
                    else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(target, child.transform);
                    else
                    {
                        Component added = child.AddComponent(ft);
                        f.SetValue(target, added);
                        Fill(added, path + "/" + f.Name, depth + 1);
                        // "-field": the field's button starts not interactable.
                        if (added is UI.Selectable button && Entries(path, f.DeclaringType).Contains("-" + f.Name)) button.interactable = false;
                    }
                    foreach (Type t in Listed(path + "/" + f.Name).Concat(Listed(f.DeclaringType.Name + "/" + f.Name)))
                        if (child.GetComponent(t) == null) Fill(child.AddComponent(t), path + "/" + f.Name, depth + 1);
                    Children(child, path + "/" + f.Name, depth + 1);
                }
                else
                {
                    f.SetValue(target, BlankAsset(ft, f.Name));
                }
            }
        }

        /// <summary>The length of a list or array of parts that prefabs.json gives for a prefab path as "field*N" (0 when none).</summary>
        static int ListSize(string path, string field)
        {
            string entry = Prefabs().TryGetValue(path, out string[] names) ? names.FirstOrDefault(n => n.StartsWith(field + "*")) : null;
            return entry == null ? 0 : int.Parse(entry.Substring(field.Length + 1));
        }

        /// <summary>A child object of the owner carrying a blank component of TYPE (or the object itself for GameObject).</summary>
        static object Child(Type type, string name, Component owner, string path, int depth)
        {
            GameObject child = new GameObject(name, true, true, owner.transform);
            foreach (Type t in Listed(path)) Fill(child.AddComponent(t), path, depth + 1);
            if (type == typeof(GameObject)) return child;
            Component added = child.GetComponent(type) ?? child.AddComponent(type);
            Fill(added, path, depth + 1);
            return added;
        }

        /// <summary>A key "path/field#i" describes the i-th blank piece of a list of art: for a clip, its length in seconds (a number)
        /// and the parts, by their paths from the clip's object, that it shows when it ends; such a clip is one of its object's Animation.</summary>
        static Object Described(Object blank, Component owner, string key)
        {
            if (!(blank is AnimationClip clip) || !Prefabs().TryGetValue(key, out string[] entries)) return blank;
            clip.name = key.Split('/').Last();
            foreach (string entry in entries)
                if (float.TryParse(entry, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)) clip.length = seconds;
                else clip.shows.Add(entry);
            if (clip.shows.Count > 0) (owner.GetComponent<Animation>() ?? owner.gameObject.AddComponent<Animation>()).clips.Add(clip);
            return clip;
        }

        static Object BlankAsset(Type type, string name)
        {
            Object blank = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Cloner.NewPlain(type);
            blank.name = name;
            return blank;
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
