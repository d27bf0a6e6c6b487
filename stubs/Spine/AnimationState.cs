// Stand-in for the Spine runtime (not the real SDK): the animation set on each track; nothing is drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// Setting a track replaces its entry outright, with no mix from the previous animation, and
    /// nothing advances time.
    /// </summary>
    public class AnimationState
    {
        private readonly SkeletonData _data;
        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            _data = data;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return _tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = _data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            var entry = new TrackEntry(trackIndex, animation, loop);
            _tracks[trackIndex] = entry;
            return entry;
        }
    }
}
