// Stand-in for DOTween's DG.Tweening.Plugins.Core.PathCore.Path (not the real package): a Linear or Catmull-Rom path through waypoints, walked at constant speed.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        private readonly PathType _type;
        private readonly Vector3[] _wps;
        private readonly float _length;
        private readonly List<float> _lengths = new List<float>();
        private readonly List<float> _params = new List<float>();

        internal Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment)
        {
            _type = type;
            _wps = waypoints;
            int segments = Mathf.Max(1, _wps.Length - 1);
            int steps = _type == PathType.Linear ? 1 : Mathf.Max(1, subdivisionsXSegment);
            Vector3 prev = _wps[0];
            _lengths.Add(0f);
            _params.Add(0f);
            for (int i = 1; i <= segments * steps; i++)
            {
                float u = (float)i / (segments * steps);
                Vector3 p = Evaluate(u);
                _length += (p - prev).magnitude;
                _lengths.Add(_length);
                _params.Add(u);
                prev = p;
            }
        }

        // The point at this fraction of the path's length.
        internal Vector3 GetPoint(float perc)
        {
            if (_wps.Length == 1 || _length <= 0f)
            {
                return Evaluate(Mathf.Clamp01(perc));
            }
            float target = perc * _length;
            int i = 1;
            while (i < _lengths.Count - 1 && _lengths[i] < target)
            {
                i++;
            }
            float span = _lengths[i] - _lengths[i - 1];
            float k = span > 0f ? (target - _lengths[i - 1]) / span : 0f;
            return Evaluate(Mathf.LerpUnclamped(_params[i - 1], _params[i], k));
        }

        // The point at parameter u (0 to 1) spread evenly over the segments.
        private Vector3 Evaluate(float u)
        {
            int segments = _wps.Length - 1;
            if (segments < 1)
            {
                return _wps[0];
            }
            float s = u * segments;
            int i = Mathf.Clamp((int)s, 0, segments - 1);
            float t = s - i;
            Vector3 p1 = _wps[i];
            Vector3 p2 = _wps[i + 1];
            // Every path type except Linear is evaluated as Catmull-Rom in this stub, whereas
            // DOTween's CubicBezier paths read their points as waypoints with control points.
            if (_type == PathType.Linear)
            {
                return Vector3.LerpUnclamped(p1, p2, t);
            }
            Vector3 p0 = i > 0 ? _wps[i - 1] : p1 + (p1 - p2);
            Vector3 p3 = i + 2 < _wps.Length ? _wps[i + 2] : p2 + (p2 - p1);
            return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (-p0 + 3f * p1 - 3f * p2 + p3) * (t * t * t));
        }
    }
}
