// Stand-in for the Spine runtime (not the real SDK): the animations a skeleton has.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public SkeletonData(IEnumerable<Animation> animations)
        {
            Animations = new List<Animation>(animations);
        }

        public List<Animation> Animations { get; private set; }

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.name == animationName);
        }
    }
}
