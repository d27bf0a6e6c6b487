using System;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>Flies a collected piece to its goal, scaling it on the way.</summary>
    public class FlyAnimation : MonoBehaviour
    {
        /// <summary>Starts the flight and returns how long it takes.</summary>
        public float FlyTo(Vector3 target, float duration, float endScale, Action onComplete)
        {
            transform.DOScale(Vector3.one * endScale, duration);
            transform.DOMove(target, duration).OnComplete(() => onComplete?.Invoke());
            return duration;
        }
    }
}
