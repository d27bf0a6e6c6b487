// Stand-in for Unity's UnityEngine.SpriteDrawMode (not the engine).
namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2
    }
}
