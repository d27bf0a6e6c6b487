// Stand-in for Unity's UnityEngine.Animation (not the engine): holds its clips and which one plays. A clip lasts no
// time: it is playing during the frame Play was called (Time.frameCount) and has ended from the next frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private List<AnimationClip> m_Animations = new List<AnimationClip>();
        [SerializeField] private bool m_PlayAutomatically = true;
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        private AnimationState _playing;
        private int _playFrame = -1;

        public AnimationClip clip { get => m_Animation; set => m_Animation = value; }
        public bool playAutomatically { get => m_PlayAutomatically; set => m_PlayAutomatically = value; }
        public bool isPlaying => _playing != null && _playFrame == Time.frameCount;

        private AnimationState State(string name)
        {
            if (_states.TryGetValue(name, out AnimationState s)) return s;
            AnimationClip c = m_Animations.Find(a => a != null && a.name == name);
            if (c == null && m_Animation != null && m_Animation.name == name) c = m_Animation;
            return c == null ? null : _states[name] = new AnimationState(c);
        }

        public AnimationClip GetClip(string name) => State(name)?.clip;

        public bool Play() => m_Animation != null && Play(m_Animation.name);

        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s == null)
            {
                Debug.LogWarning($"The AnimationClip '{animation}' used by the Animation component '{name}' could not be found.");
                return false;
            }
            if (_playing != null) _playing.enabled = false;
            _playing = s;
            s.enabled = true;
            s.normalizedTime = 0f;
            _playFrame = Time.frameCount;
            return true;
        }

        // The clip before it lasts no time, so a queued clip starts at once.
        public AnimationState PlayQueued(string animation) => Play(animation) ? _playing : null;

        public bool IsPlaying(string name) => isPlaying && _playing.name == name;

        public void Stop()
        {
            if (_playing != null) _playing.enabled = false;
            _playing = null;
        }

        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            foreach (AnimationClip c in m_Animations)
                if (c != null) yield return State(c.name);
        }
    }
}
