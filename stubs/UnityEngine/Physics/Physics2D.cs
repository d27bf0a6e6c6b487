// Stand-in for Unity's UnityEngine.Physics2D (not the engine): a zero-length ray is a point query on active 2D colliders;
// longer rays are not simulated and hit nothing.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            if (direction != Vector2.zero) return default;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.isActiveAndEnabled && c.OverlapPoint(origin))
                    return new RaycastHit2D { collider = c };
            }
            return default;
        }
    }
}
