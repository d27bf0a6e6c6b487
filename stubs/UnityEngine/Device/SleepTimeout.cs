// Stand-in for Unity's UnityEngine.SleepTimeout (not the engine): constants for Screen.sleepTimeout.
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
