// Stand-in for Unity's UnityEngine.Animations.AnimationClipPlayable (not the engine): a playable of one clip.
namespace UnityEngine.Animations
{
    public struct AnimationClipPlayable
    {
        private readonly AnimationClip _clip;

        internal AnimationClipPlayable(AnimationClip clip) => _clip = clip;
    }
}
