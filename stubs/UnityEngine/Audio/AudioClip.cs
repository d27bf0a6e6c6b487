// Stand-in for Unity's UnityEngine.AudioClip (not the engine): a named sound with its length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        public float length => m_Length;
    }
}
