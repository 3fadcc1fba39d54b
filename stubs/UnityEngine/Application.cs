// Stand-in for the Unity engine (UnityEngine.Application): only what the game calls. The player runs as an Android device.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage { Czech = 7, English = 10, French = 14, German = 15, Italian = 21, Polish = 27, Portuguese = 28, Russian = 30, Slovak = 35, Spanish = 34 }

    public static class Application
    {
        /// <summary>The device's data folder: the folder named by GAME_DATA_DIR, else data/ under the current folder; made on
        /// first use. The stand-ins keep at its root what a device keeps apart from the app's files.</summary>
        internal static string dataFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The app's own files: files/ inside the data folder, which the game may wipe; made on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Path.Combine(dataFolder, "files");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "com.example.game"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground { get; set; }
        /// <summary>A connected device; the host's `net off` (or a test) sets NotReachable to take the network away.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(lang, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
        /// <summary>Raised by Quit: the player ends after the frame (the host stops there).</summary>
        public static event Action quitting;

        public static void Quit() { Debug.Log("[Application] Quit"); quitting?.Invoke(); }
    }
}
