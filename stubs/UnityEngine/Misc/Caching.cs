// Stand-in for Unity's UnityEngine.Caching (not the engine): the asset bundle cache, always ready and holding nothing.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready => true;
        public static bool ClearCache() => true;
    }
}
