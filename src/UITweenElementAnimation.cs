using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Named moves of one element: each entry slides it to its anchored position.
/// </summary>
public class UITweenElementAnimation : MonoBehaviour
{
    [Serializable]
    public class Entry
    {
        public string name;
        public Vector2 anchoredPosition;
        public float duration = 0.3f;
        public Ease ease = Ease.OutQuad;
    }

    [SerializeField] private RectTransform _target;
    [SerializeField] private Entry[] _entries = new Entry[0];

    private Tween _tween;

    /// <summary>
    /// An unknown name does nothing.
    /// </summary>
    public void PlayAnimation(string animationName)
    {
        Entry entry = Array.Find(_entries, x => x.name == animationName);
        if (entry == null)
            return;

        if (_tween != null)
        {
            _tween.Kill();
        }

        RectTransform target = _target != null ? _target : (RectTransform)transform;
        _tween = target.DOAnchorPos(entry.anchoredPosition, entry.duration).SetEase(entry.ease);
    }
}
