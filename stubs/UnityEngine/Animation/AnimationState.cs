// Stand-in for Unity's UnityEngine.AnimationState (not the engine): one clip's playback state inside an Animation.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip) => this.clip = clip;

        public AnimationClip clip { get; }
        public string name => clip.name;
        public float normalizedTime { get; set; }
        public bool enabled { get; set; }
    }
}
