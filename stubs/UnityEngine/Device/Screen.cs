// Stand-in for Unity's UnityEngine.Screen (not the engine): a 1080 x 1920 screen unless the host or a test sets
// width, height or safeArea (those setters are stand-in only); the safe area is the whole screen unless set.
namespace UnityEngine
{
    public static class Screen
    {
        private static Rect? _safeArea;

        static Screen() => EngineLoop.OnReset += Reset;

        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static Rect safeArea { get => _safeArea ?? new Rect(0f, 0f, width, height); set => _safeArea = value; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        private static void Reset()
        {
            width = 1080;
            height = 1920;
            _safeArea = null;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
