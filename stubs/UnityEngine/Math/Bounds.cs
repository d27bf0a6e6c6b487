// Stand-in for Unity's UnityEngine.Bounds (not the engine): axis-aligned box from centre and extents.
namespace UnityEngine
{
    /// <summary>
    /// Unity's Contains, Encapsulate, Expand and Intersects are absent from this stub.
    /// </summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents = (max - min) * 0.5f;
            center = min + extents;
        }
    }
}
