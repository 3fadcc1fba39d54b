// Stand-in for the Firebase Realtime Database (Firebase.Database): only what the game calls. A JSON tree kept in firebase_db.json at the data folder's root: the server's data, which no wipe of the app's files reaches.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        static FirebaseDatabase instance;
        JObject root = new JObject();
        string loadedPath;

        public static FirebaseDatabase DefaultInstance
        {
            get { return instance ?? (instance = new FirebaseDatabase()); }
        }

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(this, Split(path));
        }

        /// <summary>Writes land in the file at once, so none is ever outstanding.</summary>
        public void PurgeOutstandingWrites()
        {
        }

        static string FilePath
        {
            get { return Path.Combine(Application.dataFolder, "firebase_db.json"); }
        }

        JObject Root
        {
            get
            {
                if (loadedPath != Application.persistentDataPath)
                {
                    loadedPath = Application.persistentDataPath;
                    root = File.Exists(FilePath) ? (JObject)Parse(File.ReadAllText(FilePath)) : new JObject();
                }
                return root;
            }
        }

        /// <summary>Dates stay text, so what is read back is what was written.</summary>
        internal static JToken Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.ReadFrom(reader);
            }
        }

        internal static string[] Split(string path)
        {
            return (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal JToken Read(string[] path)
        {
            JToken node = Root;
            foreach (string key in path)
            {
                node = (node as JObject)?[key];
            }
            return node;
        }

        /// <summary>As the real database: null values and empty objects or arrays are not stored.</summary>
        internal void Write(string[] path, JToken value)
        {
            value = Prune(value);
            JObject node = Root;
            if (path.Length == 0)
            {
                root = value as JObject ?? new JObject();
            }
            else
            {
                var parents = new JObject[path.Length];
                for (int i = 0; i < path.Length - 1; i++)
                {
                    parents[i] = node;
                    if (!(node[path[i]] is JObject child)) node[path[i]] = child = new JObject();
                    node = child;
                }
                parents[path.Length - 1] = node;
                if (value == null) node.Remove(path[path.Length - 1]); else node[path[path.Length - 1]] = value;
                for (int i = path.Length - 1; i > 0 && parents[i].Count == 0; i--) parents[i - 1].Remove(path[i - 1]);
            }
            File.WriteAllText(FilePath, root.ToString(Formatting.None));
        }

        static JToken Prune(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null) return null;
            if (value is JObject obj)
            {
                foreach (JProperty p in obj.Properties().ToList())
                {
                    JToken kept = Prune(p.Value);
                    if (kept == null) p.Remove(); else p.Value = kept;
                }
                return obj.Count == 0 ? null : obj;
            }
            if (value is JArray array)
            {
                for (int i = 0; i < array.Count; i++) array[i] = Prune(array[i]) ?? JValue.CreateNull();
                return array.Any(t => t.Type != JTokenType.Null) ? array : null;
            }
            return value;
        }
    }

    public class DatabaseReference
    {
        readonly FirebaseDatabase database;
        readonly string[] path;

        internal DatabaseReference(FirebaseDatabase database, string[] path)
        {
            this.database = database;
            this.path = path;
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(database, path.Concat(FirebaseDatabase.Split(pathString)).ToArray());
        }

        /// <summary>A reference under a new unique key; nothing is written.</summary>
        public DatabaseReference Push()
        {
            // Keys here are random, so they do not sort by creation time, unlike the real Push,
            // whose keys are chronologically ordered.
            return Child(Guid.NewGuid().ToString("N"));
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            database.Write(path, jsonValue == null ? null : FirebaseDatabase.Parse(jsonValue));
            return StubFrames.Complete(() => true);
        }

        /// <summary>The priority is not kept: the game never reads it.</summary>
        public Task SetRawJsonValueAsync(string jsonValue, object priority)
        {
            return SetRawJsonValueAsync(jsonValue);
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return StubFrames.Complete(() => new DataSnapshot(database.Read(path)?.DeepClone()));
        }
    }

    public class DataSnapshot
    {
        readonly JToken value;

        internal DataSnapshot(JToken value)
        {
            this.value = value;
        }

        public string GetRawJsonValue()
        {
            return value?.ToString(Formatting.None);
        }
    }
}
