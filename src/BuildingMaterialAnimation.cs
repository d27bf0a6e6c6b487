/*
 * Animates one float shader parameter on a sprite renderer's shared material from a start value to
 * an end value over a duration. The work runs as a coroutine started through the invoke helper,
 * and afterwards it can put back a material saved by its creator.
 */
using System.Collections;
using UnityEngine;

public class BuildingMaterialAnimation : IBuildingAnimation
{
    private CachedGameObject _cgo;
    private Material _mat;
    private float _duration;
    private string _animParam;
    private float _startValue;
    private float _endValue;
    private float _delay;
    private bool _setOriginalMat;
    private Material _originalSharedMaterial;

    public BuildingMaterialAnimation(CachedGameObject cgo, float duration, string animParam, float startValue,
        float endValue, float delay, bool setOriginalMat, Material originalMaterial)
    {
        _cgo = cgo;
        _duration = duration;
        _animParam = animParam;
        _startValue = startValue;
        _endValue = endValue;
        _delay = delay;
        _setOriginalMat = setOriginalMat;
        _originalSharedMaterial = originalMaterial;
    }

    public void Play()
    {
        InvokeHelper.Invoke(ParamAnim(_cgo));
    }

    public IEnumerator ParamAnim(CachedGameObject cgo)
    {
        var currTime = 0f;

        // The start value is written before the delay, so the parameter holds it while waiting.
        cgo.spriteRenderer.sharedMaterial.SetFloat(_animParam, _startValue);

        yield return new WaitForSeconds(_delay);

        // A do-while, so at least one frame is written even when the duration is zero. The end
        // value is written once more after the loop, so the parameter always reaches it.
        do
        {
            // The fraction is elapsed time over duration, so with a duration of 2 and 0.5 s
            // elapsed the value is a quarter of the way from start to end. A zero duration jumps
            // straight to the end value.
            var lerpedValue = Mathf.Lerp(_startValue, _endValue, _duration > 0f ? currTime / _duration : 1f);
            cgo.spriteRenderer.sharedMaterial.SetFloat(_animParam, lerpedValue);
            currTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        } while (currTime <= _duration);

        cgo.spriteRenderer.sharedMaterial.SetFloat(_animParam, _endValue);

        // The shared material is written, so every renderer sharing it sees these parameter values
        // until the saved material is put back here.
        if (_setOriginalMat)
        {
            _cgo.spriteRenderer.sharedMaterial = _originalSharedMaterial;
        }
    }

    /// <summary>
    /// Kill does nothing, so a started coroutine runs to its end.
    /// </summary>
    public void Kill()
    {
    }
}
