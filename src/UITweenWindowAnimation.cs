/*
 * Opening sets the target to startScale and tweens it up to one, and closing tweens it from its
 * current scale down to startScale. Each calls onComplete through EventHelper.SafeCall when its
 * tween ends. Starting either one first kills any running tween, and that tween's callback then
 * never fires.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Opens by growing the window from startScale to full size and closes by shrinking it back.
/// </summary>
public class UITweenWindowAnimation : UIBaseWindowAnimation
{
    [SerializeField] private Transform _target;
    [SerializeField] private float _duration = 0.3f;
    [SerializeField] private float _startScale = 0.5f;
    [SerializeField] private Ease _openEase = Ease.OutBack;
    [SerializeField] private Ease _closeEase = Ease.InBack;

    private Tween _tween;

    private Transform Target
    {
        // Falls back to this object's own transform when no target is assigned.
        get { return _target != null ? _target : transform; }
    }

    public override void PlayOpen(Action onComplete)
    {
        Stop();
        Target.localScale = Vector3.one * _startScale;
        _tween = Target.DOScale(Vector3.one, _duration).SetEase(_openEase).OnComplete(() => EventHelper.SafeCall(onComplete));
    }

    public override void PlayClose(Action onComplete)
    {
        Stop();
        _tween = Target.DOScale(Vector3.one * _startScale, _duration).SetEase(_closeEase).OnComplete(() => EventHelper.SafeCall(onComplete));
    }

    public override void Stop()
    {
        if (_tween != null)
        {
            _tween.Kill();
            _tween = null;
        }
    }
}
