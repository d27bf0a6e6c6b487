// Stand-in for Unity's UnityEngine.MeshRenderer (not the engine): a renderer of the MeshFilter's mesh; nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
