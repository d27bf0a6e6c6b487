using System;
using DG.Tweening;
using UnityEngine;

namespace CustomTween
{
    /// <summary>
    /// Named curve animations (DOTweenAnimationSet) played on a transform between two points.
    /// </summary>
    public class DOTweenHelper : MonoBehaviour
    {
        [SerializeField] private DOTweenAnimationSet[] _animations = new DOTweenAnimationSet[0];

        /// <summary>
        /// An unknown id plays nothing and returns null.
        /// </summary>
        public Tween Play(Transform target, Vector3 startPoint, Vector3 endPoint, string id)
        {
            int index = Array.FindIndex(_animations, x => x.id == id);
            if (index < 0)
                return null;

            return _animations[index].DOPlay(target, startPoint, endPoint);
        }
    }
}
