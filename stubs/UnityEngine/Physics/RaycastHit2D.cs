// Stand-in for Unity's UnityEngine.RaycastHit2D (not the engine): result of a 2D ray cast; false when nothing was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
