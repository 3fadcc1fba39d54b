// Stand-in for the Unity engine (UnityEngine.Screen/SleepTimeout/SystemInfo/Input/Touch/KeyCode): only what the game calls. A portrait phone screen that nobody touches.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        static string s_Id, s_File;

        // Made once per data folder and kept at its root, apart from the app's files, as a device keeps its identifier.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.dataFolder, "device-id.txt");
                if (s_Id == null || file != s_File)
                {
                    s_File = file;
                    s_Id = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
                    if (s_Id.Length == 0)
                    {
                        s_Id = Guid.NewGuid().ToString("N");
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        File.WriteAllText(file, s_Id);
                    }
                }
                return s_Id;
            }
        }
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static int touchCount => 0;
        public static Vector3 mousePosition => Vector3.zero;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static float GetAxis(string axisName) => 0f;
    }
}
