// Stand-in for Unity's UnityEngine.AnimatorClipInfo (not the engine): a clip an Animator state plays.
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip) => this.clip = clip;

        public AnimationClip clip { get; }
    }
}
