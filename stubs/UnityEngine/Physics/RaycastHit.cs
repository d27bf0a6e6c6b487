// Stand-in for Unity's UnityEngine.RaycastHit (not the engine): result of a 3D ray cast.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }
}
