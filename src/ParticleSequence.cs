/*
 * Component that, while enabled, emits single particles into a particle system following a list of
 * timed parts. After the last part it starts again at the first, so the sequence repeats until the
 * component is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ParticleSequence : MonoBehaviour
{
    [Serializable]
    public class EmitParams
    {
        public Vector3 position;
        public Color color;
        private ParticleSystem.EmitParams param;
        /// <summary>
        /// Get reuses one stored struct, writes the position and start colour into it, and returns
        /// a copy.
        /// </summary>
        public ParticleSystem.EmitParams Get()
        {
            param.position = position;
            param.startColor = color;
            return param;
        }
    }

    [Serializable]
    public class SequencePart
    {
        public float delay;
        public List<EmitParams> emitParams;
    }

    public ParticleSystem particleSystem;

    public List<SequencePart> sequence = new List<SequencePart>();

    Sequence tweenerSequence;

    private void OnEnable()
    {
        StartCoroutine(Emit());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Emit()
    {
        int i = 0;
            // With an empty sequence the loop ends at once. Otherwise i wraps back to 0, so the
            // coroutine never finishes by itself.
            while (i < sequence.Count)
            {
                // Each part waits its own delay before emitting, so a part with a delay of 0.5 and
                // three params emits three particles 0.5 s after the previous part.
                yield return new WaitForSeconds(sequence[i].delay);

                for (int j = 0; j < sequence[i].emitParams.Count; j++)
                {
                    particleSystem.Emit(sequence[i].emitParams[j].Get(), 1);
                }

                i++;
                if (i >= sequence.Count) i = 0;
            }
    }
}
