// Stand-in for Unity's UnityEngine.AudioSource (not the engine): holds its clip and settings; nothing is heard.
// A looping clip plays until stopped; a clip that does not loop ends once its length has passed in game time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        private bool _playing, _paused;
        private float _startTime;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        public bool isPlaying =>
            _playing && !_paused && m_audioClip != null && (m_Loop || Time.time - _startTime < m_audioClip.length);

        public void Play()
        {
            _playing = true;
            _paused = false;
            _startTime = Time.time;
        }

        public void Stop() => _playing = _paused = false;
        public void Pause() => _paused = true;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
