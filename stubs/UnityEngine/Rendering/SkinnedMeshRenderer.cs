// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer (not the engine): a renderer of a skinned mesh; nothing is drawn.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
