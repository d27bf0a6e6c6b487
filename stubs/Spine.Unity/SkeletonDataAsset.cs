// Stand-in for Spine's Unity runtime (not the real SDK): the skeleton asset, holding the animations by name
// and length instead of the exported skeleton file.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [SerializeField] private Animation[] animations = new Animation[0];

        private SkeletonData _skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return _skeletonData ?? (_skeletonData = new SkeletonData(animations));
        }
    }
}
