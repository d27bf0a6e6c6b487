// Stand-in for Unity's UnityEngine.Animations.AnimationPlayableUtilities (not the engine): PlayClip makes a graph that
// plays the clip on the animator, which then reports the clip's state; it lasts no time.
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
    public static class AnimationPlayableUtilities
    {
        public static AnimationClipPlayable PlayClip(Animator animator, AnimationClip clip, out PlayableGraph graph)
        {
            graph = PlayableGraph.Create();
            animator.PlayClip(clip);
            return new AnimationClipPlayable(clip);
        }
    }
}
