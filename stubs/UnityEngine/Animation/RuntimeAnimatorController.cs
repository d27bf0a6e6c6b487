// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (not the engine): a named controller and its clips.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_AnimationClips = new AnimationClip[0];

        public AnimationClip[] animationClips => m_AnimationClips;
    }
}
