// Stand-in for Unity's UnityEngine.BoxCollider2D (not the engine): box in the transform's local space.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return System.Math.Abs(local.x - offset.x) <= m_Size.x / 2f && System.Math.Abs(local.y - offset.y) <= m_Size.y / 2f;
        }
    }
}
