// Stand-in for Unity's UnityEngine.Audio.AudioMixerSnapshot (not the engine): a mixer state; a transition to it is heard nowhere.
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
