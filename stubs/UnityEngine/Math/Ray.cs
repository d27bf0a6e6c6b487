// Stand-in for Unity's UnityEngine.Ray (not the engine): origin and normalized direction.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 _origin, _direction;

        public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

        public Vector3 origin => _origin;
        public Vector3 direction => _direction;
        public Vector3 GetPoint(float distance) => _origin + _direction * distance;
    }
}
