/*
 * Show and hide slide TargetElement's anchored position with a DOTween tween. Each move kills the
 * running tween first, so a hide issued in the middle of a show starts from wherever the element
 * is. Immediate mode jumps to the position with no tween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>Shows and hides a UI element by sliding it between its shown and hidden anchored positions.</summary>
public class UITweenMoveAnimation : UIElementBaseAnimation
{
    public Vector2 shownPosition;
    public Vector2 hiddenPosition;
    public float duration = 0.3f;
    public Ease ease = Ease.OutQuad;
    public bool isElementShown = true;

    private Tween _tween;

    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        Move(shownPosition, mode);
        // isElementShown changes at once, not when the slide ends; IsAnimationPlaying tells
        // whether the element is still moving.
        isElementShown = true;
    }

    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        Move(hiddenPosition, mode);
        isElementShown = false;
    }

    public override bool IsAnimationPlaying()
    {
        return _tween != null && _tween.IsActive() && _tween.IsPlaying();
    }

    private void Move(Vector2 position, UIAnimationMode mode)
    {
        _tween?.Kill();
        if (mode == UIAnimationMode.Immediate)
            TargetElement.anchoredPosition = position;
        else
            _tween = TargetElement.DOAnchorPos(position, duration).SetEase(ease);
    }
}
