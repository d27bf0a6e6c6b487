// Stand-in for Unity (not the engine): UnityEngine.Time - advanced only by EngineLoop.Step, never read from the clock.
namespace UnityEngine
{
    public static class Time
    {
        private static double s_time, s_unscaledTime;

        public static float time => (float)s_time;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float realtimeSinceStartup => (float)s_unscaledTime;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            s_unscaledTime += seconds;
            // Unlike Unity, nothing caps this step, and deltaTime keeps it even in FixedUpdate,
            // where Unity returns fixedDeltaTime.
            deltaTime = seconds * timeScale;
            s_time += deltaTime;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = 0d;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
