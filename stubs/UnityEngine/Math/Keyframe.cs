// Stand-in for Unity's UnityEngine.Keyframe (not the engine): one key of an AnimationCurve.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = outTangent = 0f;
        }
    }
}
