// Stand-in for DOTween's path tweens (not the real package): moves a position along a path that starts where the target is when the tween starts.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Builds its path at startup from the target's current position plus the waypoints, then sets
    /// each step's point from the eased, looped fraction.
    /// </summary>
    internal sealed class PathTweener : Tweener
    {
        private readonly DOGetter<Vector3> _getter;
        private readonly DOSetter<Vector3> _setter;
        private readonly Vector3[] _waypoints;
        private readonly PathType _pathType;
        private readonly int _resolution;
        private Path _path;

        public PathTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints, float duration, PathType pathType, int resolution)
        {
            _getter = getter;
            _setter = setter;
            _waypoints = waypoints;
            _pathType = pathType;
            _resolution = resolution;
            this.duration = duration;
        }

        internal override void Startup()
        {
            var wps = new Vector3[_waypoints.Length + 1];
            wps[0] = _getter();
            _waypoints.CopyTo(wps, 1);
            _path = new Path(_pathType, wps, _resolution);
        }

        internal override void ApplyAt(float at, float prevAt, UpdateMode mode)
        {
            _setter(_path.GetPoint(duration <= 0f ? (isComplete ? 1f : 0f) : Eased(LoopPosition(at))));
        }
    }
}
