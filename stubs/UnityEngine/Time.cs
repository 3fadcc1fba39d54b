// Stand-in for the Unity engine (UnityEngine.Time): only what the game calls. EngineLoop.RunFrame advances it.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeDouble, unscaledDouble;

        public static float time { get { return (float)timeDouble; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get { return (float)unscaledDouble; } }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Unlike Unity, where this reads the real clock, it only moves when Advance runs, so it
        /// always equals unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledDouble; } }
        public static int frameCount { get; internal set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            timeDouble += deltaTime;
            unscaledDouble += seconds;
        }

        internal static void Reset()
        {
            timeDouble = unscaledDouble = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
