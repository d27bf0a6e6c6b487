// Stand-in for Unity's UnityEngine.BoxCollider (not the engine): a box collider; nothing is simulated.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
