// Stand-in for the Spine runtime (not the real SDK): an animation of a skeleton, by name and length.
using System;

namespace Spine
{
    [Serializable]
    public class Animation
    {
        public string name;
        public float duration;

        public string Name { get { return name; } }
    }
}
