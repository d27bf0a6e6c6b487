using DG.Tweening;
using UnityEngine;

/// <summary>
/// Building animation that tweens the sprite's colour to the configured colour (To) or back to the
/// colour it had when cached (From), after a delay.
/// </summary>
[CreateAssetMenu(fileName = "TweenColorAnimation", menuName = "Scriptable Objects/Building Animations/TweenColorAnimation")]
public class TweenColorScriptableAnimation : ScriptableAnimation
{
    [SerializeField] protected Color _color;
    [SerializeField] protected float _duration;
    [SerializeField] protected MovementType _movementType;
    [SerializeField] private float _delay;

    public override float CalculateDuration()
    {
        return _delay + _duration;
    }

    public override IBuildingAnimation CreateAnimation(CachedGameObject cgo, ScriptableAnimationParams animParams, float durationMultiplier = 1f)
    {
        var tween = CreateTween(cgo, durationMultiplier).SetDelay(_delay * durationMultiplier).Pause();
        return new BuildingTweener(tween);
    }

    /// <summary>
    /// Sets the opposite end so that the tween has a visible change to play.
    /// </summary>
    public override void Reset(CachedGameObject cgo)
    {
        cgo.spriteRenderer.color = _movementType == MovementType.To ? cgo.startColor : _color;
    }

    protected virtual Tween CreateTween(CachedGameObject cgo, float durationMultiplier = 1f)
    {
        var endColor = _movementType == MovementType.To ? _color : cgo.startColor;
        return DOTween.To(() => cgo.spriteRenderer.color, x => cgo.spriteRenderer.color = x, endColor, _duration * durationMultiplier);
    }
}
