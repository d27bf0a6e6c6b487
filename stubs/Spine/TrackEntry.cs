// Stand-in for the Spine runtime (not the real SDK): an animation playing on a track.
namespace Spine
{
    public class TrackEntry
    {
        public TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
    }
}
