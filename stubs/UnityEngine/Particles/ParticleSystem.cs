// Stand-in for Unity's UnityEngine.ParticleSystem (not the engine): holds its settings; nothing is simulated or drawn.
// An effect lasts no time: it is playing during the frame Play was called (Time.frameCount) and stopped from the next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private List<Burst> m_Bursts = new List<Burst>();
        private int _playFrame = -1;

        public bool isPlaying => _playFrame == Time.frameCount;
        public bool isStopped => !isPlaying;
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Play(bool withChildren = true)
        {
            _playFrame = Time.frameCount;
            if (withChildren) ForChildren(ps => ps._playFrame = Time.frameCount);
        }

        public void Stop(bool withChildren = true)
        {
            _playFrame = -1;
            if (withChildren) ForChildren(ps => ps._playFrame = -1);
        }

        public void Clear(bool withChildren = true) { }

        /// <summary>
        /// Both arguments are ignored and no particle is created, unlike Unity, which spawns count
        /// particles with the given position and colour.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) { }

        private void ForChildren(Action<ParticleSystem> action)
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                if (ps != this) action(ps);
        }

        public struct MainModule
        {
            private readonly ParticleSystem _ps;

            internal MainModule(ParticleSystem ps) => _ps = ps;

            public float duration => _ps.m_Duration;
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _ps;

            internal EmissionModule(ParticleSystem ps) => _ps = ps;

            public int burstCount => _ps.m_Bursts.Count;
            public Burst GetBurst(int index) => _ps.m_Bursts[index];
        }

        [Serializable]
        public struct Burst
        {
            public float time;
            public short minCount;
            public short maxCount;
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Color32 startColor { get; set; }
        }
    }
}
