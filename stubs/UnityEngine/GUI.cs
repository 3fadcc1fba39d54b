// Stand-in for the Unity engine (UnityEngine.GUI/GUILayout/GUIStyle/GUIContent, the immediate-mode debug GUI): only what the game calls. Nothing is drawn and no control is ever pressed.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold }

    public class GUIContent
    {
        public string text { get; set; } = "";
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle box { get; } = new GUIStyle();
        public GUIStyle button { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, GUIContent content) => false;
        /// <summary>
        /// Toggle hands back the value it was given, so the caller's flag never flips, where Unity
        /// flips it on a click.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) => value;
    }

    public static class GUILayout
    {
        public static void BeginVertical(GUIStyle style) { }
        public static void EndVertical() { }
        public static void Label(string text, GUIStyle style) { }
    }
}
