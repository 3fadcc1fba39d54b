// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): only what the game calls. What a console publishes is the file remote_config.json at the data folder's root (key -> value; a JSON object or array stands for its JSON text); a fetch reads it, activation puts it in force, and a key it does not hold answers the default the game set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Invalid,
        Throttled,
        Error
    }

    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason { get; internal set; } = FetchFailureReason.Invalid;
    }

    public struct ConfigValue
    {
        readonly object value;

        internal ConfigValue(object value)
        {
            this.value = value;
        }

        public string StringValue
        {
            get { return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture); }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        static Dictionary<string, object> fetched, activated = new Dictionary<string, object>();

        // A new run of the app has fetched and activated nothing yet.
        static FirebaseRemoteConfig() { EngineLoop.Resetting += () => { fetched = null; activated.Clear(); }; }

        public static ConfigSettings Settings { get; set; } = new ConfigSettings();

        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults.Clear();
            foreach (var pair in values) defaults[pair.Key] = pair.Value;
        }

        public static ConfigValue GetValue(string key)
        {
            object value;
            if (!activated.TryGetValue(key, out value)) defaults.TryGetValue(key, out value);
            return new ConfigValue(value);
        }

        /// <summary>The fetch succeeds on a later frame with the values of remote_config.json; no file means no values set.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return StubFrames.Complete(() =>
            {
                string file = Path.Combine(Application.dataFolder, "remote_config.json");
                fetched = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    foreach (var pair in JObject.Parse(File.ReadAllText(file)))
                    {
                        fetched[pair.Key] = pair.Value is JValue plain ? plain.Value : pair.Value.ToString(Formatting.None);
                    }
                }
                Info.LastFetchStatus = LastFetchStatus.Success;
                return true;
            });
        }

        /// <summary>Puts the fetched values in force; false when nothing was fetched since the last activation.</summary>
        public static bool ActivateFetched()
        {
            if (fetched == null) return false;
            activated = fetched;
            fetched = null;
            return true;
        }
    }
}
