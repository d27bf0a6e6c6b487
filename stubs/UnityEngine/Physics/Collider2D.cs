// Stand-in for Unity's UnityEngine.Collider2D (not the engine): 2D collider that answers point queries.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Offset;

        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        public abstract bool OverlapPoint(Vector2 point);
    }
}
