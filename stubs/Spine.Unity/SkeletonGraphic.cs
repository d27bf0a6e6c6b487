// Stand-in for Spine's Unity runtime (not the real SDK): the UI skeleton renderer; it keeps the animation
// state and draws nothing.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        private AnimationState _state;

        public SkeletonData SkeletonData
        {
            get { return skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData(new Animation[0]); }
        }

        public AnimationState AnimationState
        {
            get { return _state ?? (_state = new AnimationState(SkeletonData)); }
        }
    }
}
