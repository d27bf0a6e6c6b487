// Stand-in for Unity's UnityEngine.Plane (not the engine): plane as normal and distance, with ray casts.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Plane also has distance, GetDistanceToPoint, GetSide and ClosestPointOnPlane, which
    /// are absent here.
    /// </summary>
    public struct Plane
    {
        private Vector3 _normal;
        private float _distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            _normal = inNormal.normalized;
            _distance = -Vector3.Dot(_normal, inPoint);
        }

        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            _normal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
            _distance = -Vector3.Dot(_normal, a);
        }

        public Vector3 normal => _normal;

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, _normal);
            float ndot = -Vector3.Dot(ray.origin, _normal) - _distance;
            if (Math.Abs(vdot) < Mathf.Epsilon)
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
