/*
 * Asset that swaps a sprite's shared material for a configured one. It returns an animation that
 * drives one float parameter of that material from a start value to an end value and can hand back
 * the original material.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialAnimation", menuName = "Scriptable Objects/Building Animations/MaterialAnimation")]
public class MaterialScriptableAnimation : ScriptableAnimation
{
    [SerializeField] protected Color _color;
    [SerializeField] protected Material _material;
    [SerializeField] protected float _duration;
    [SerializeField] protected string _animParam;
    [SerializeField] protected float _startValue;
    [SerializeField] protected float _endValue;
    [SerializeField] protected bool _setOriginalMat;
    [SerializeField] private float _delay;
    [SerializeField] private MovementType _movementType;

    private Material _originMaterial;

    public override float CalculateDuration()
    {
        // The reported duration is the unscaled delay plus the duration, while the created
        // animation's delay is scaled by the multiplier.
        return _delay + _duration;
    }

    public override IBuildingAnimation CreateAnimation(CachedGameObject cgo, ScriptableAnimationParams animParams, float durationMultiplier = 1f)
    {
        var delay = _delay * durationMultiplier;
        // The original material is also kept in a field of this shared asset, so that field holds
        // the value from the most recent call; the animation gets the value read here.
        _originMaterial = cgo.spriteRenderer.sharedMaterial;
        cgo.spriteRenderer.sharedMaterial = _material;

        return new BuildingMaterialAnimation(cgo, _duration, _animParam, _startValue, _endValue, delay,
            _setOriginalMat, _originMaterial);
	}

    public override void Reset(CachedGameObject cgo)
    {
    }
}
