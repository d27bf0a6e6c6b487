// Stand-in for Unity's UnityEngine.QualitySettings (not the engine): holds the settings the game sets.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static QualitySettings() => EngineLoop.OnReset += () => vSyncCount = 1;

        public static int vSyncCount { get; set; } = 1;
    }
}
