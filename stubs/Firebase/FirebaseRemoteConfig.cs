// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): only what the game calls. No server holds values, so every key answers the default the game set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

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
            defaults.TryGetValue(key, out value);
            return new ConfigValue(value);
        }

        /// <summary>The fetch succeeds on a later frame and brings no values, as a project with no parameters set on the server.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return StubFrames.Complete(() =>
            {
                Info.LastFetchStatus = LastFetchStatus.Success;
                return true;
            });
        }

        /// <summary>Nothing was fetched, so there is nothing to activate.</summary>
        public static bool ActivateFetched()
        {
            return false;
        }
    }
}
