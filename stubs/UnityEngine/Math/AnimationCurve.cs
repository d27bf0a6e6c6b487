// Stand-in for Unity's UnityEngine.AnimationCurve (not the engine): keys evaluated as cubic Hermite segments.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve;

        public AnimationCurve(params Keyframe[] keys) => m_Curve = Sorted(keys ?? new Keyframe[0]);
        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys => (Keyframe[])m_Curve.Clone();
        public int length => m_Curve.Length;

        private static Keyframe[] Sorted(Keyframe[] keys)
        {
            var list = new List<Keyframe>(keys);
            list.Sort((a, b) => a.time.CompareTo(b.time));
            return list.ToArray();
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Curve;
            if (k == null || k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (time > k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            // Key weights play no part in this segment, where Unity applies them to keys in
            // weighted mode.
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }
}
