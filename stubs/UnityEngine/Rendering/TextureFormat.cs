// Stand-in for Unity's UnityEngine.TextureFormat (not the engine): the formats the game names, with Unity's values.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        DXT1 = 10
    }
}
