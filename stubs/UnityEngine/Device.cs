// Stand-in for the Unity engine (UnityEngine.Screen/SleepTimeout/SystemInfo/Input/Touch/KeyCode): only what the game calls. A portrait phone screen, touched only by the host's taps and keys (EngineLoop).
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
        // Set by the engine loop for the host's taps and keys; the "down" and "up" of a frame are cleared when it ends.
        static Vector3 s_MousePosition;
        static bool s_MouseDown, s_MouseUp;
        static KeyCode s_KeyDown;

        public static int touchCount => 0;
        public static Vector3 mousePosition => s_MousePosition;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUp;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == s_KeyDown;
        public static float GetAxis(string axisName) => 0f;

        internal static void Press(Vector3 screenPosition) { s_MousePosition = screenPosition; s_MouseDown = true; }
        internal static void Release() { s_MouseUp = true; }
        internal static void PressKey(KeyCode key) { s_KeyDown = key; }
        internal static void EndFrame() { s_MouseDown = s_MouseUp = false; s_KeyDown = KeyCode.None; }
    }
}
