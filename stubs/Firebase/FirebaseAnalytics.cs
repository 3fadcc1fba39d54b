// Stand-in for Firebase Analytics (Firebase.Analytics): only what the game calls. Events go to the log.
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string Name;
        internal readonly object Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + System.Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string ParameterLevel = "level";

        public static void LogEvent(string name)
        {
            Debug.Log("[FirebaseAnalytics] " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("[FirebaseAnalytics] " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
        }

        /// <summary>
        /// The screen class is ignored and nothing is recorded, unlike the real SDK, which sets the
        /// current screen name and class.
        /// </summary>
        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Debug.Log("[FirebaseAnalytics] screen " + screenName);
        }
    }
}
