// Stand-in for Unity's UnityEngine.AnimationClip (not the engine): a named clip with its length; sampling moves nothing.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length;

        public float length => m_Length;

        public void SampleAnimation(GameObject go, float time) { }
    }
}
