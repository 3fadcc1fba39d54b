// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): a JSON file, playerprefs.json, at the data folder's root, apart from the app's files as Android keeps them.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JObject s_Prefs;
        static string s_File;

        // Read on first use, and again when the data folder is another.
        static JObject Prefs
        {
            get
            {
                string file = Path.Combine(Application.dataFolder, "playerprefs.json");
                if (s_Prefs == null || file != s_File)
                {
                    s_File = file;
                    s_Prefs = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                }
                return s_Prefs;
            }
        }

        static void Set(string key, JToken value) { Prefs[key] = value; Save(); }

        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));

        // As Unity keeps ints, floats and strings apart, a key holding another kind reads as the default.
        public static string GetString(string key, string defaultValue = "")
        {
            JToken v = Prefs[key];
            return v != null && v.Type == JTokenType.String ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) => Prefs[key] != null;
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.RemoveAll(); Save(); }

        public static void Save()
        {
            JObject prefs = Prefs;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, prefs.ToString(Formatting.Indented));
        }
    }
}
