/*
 * Colour animation that tweens every SpriteRenderer under the object, inactive ones included, to
 * one shared colour. It reads the current colour from the object's own renderer. Reset prepares
 * the start state: with To, renderers go from the cached start colour to the target colour; with
 * the other movement type, they start at the target colour and tween back to the cached start
 * colour.
 */
using DG.Tweening;
using UnityEngine;

public class MultipleTweenColorScriptableAnimation : TweenColorScriptableAnimation
{
    protected override Tween CreateTween(CachedGameObject cgo, float durationMultiplier = 1f)
    {
        var spriteRenderers = cgo.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        if (_movementType == MovementType.To)
        {
            // The getter reads only the object's own renderer, while the setter writes every
            // renderer found under it.
            return DOTween.To(() =>
            {
                return cgo.spriteRenderer.color;
            }, y =>
            {
                for (var i = 0; i < spriteRenderers.Length; i++)
                {
                    spriteRenderers[i].color = y;
                }
            }, _color, _duration * durationMultiplier);
        }

        return DOTween.To(() =>
        {
            return cgo.spriteRenderer.color;
        }, y =>
        {
            for (var i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].color = y;
            }
        }, cgo.startColor, _duration * durationMultiplier);
    }

    public override void Reset(CachedGameObject cgo)
    {
        var spriteRenderers = cgo.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var spriteRenderer in spriteRenderers)
        {
            if (_movementType == MovementType.To)
            {
                spriteRenderer.color = cgo.startColor;
            }
            else
            {
                // A missing own renderer is logged with the object as context, but the colours are
                // still set.
                if (cgo.spriteRenderer == null)
                {
                    Debug.LogError("ERROR " + cgo.gameObject.name, cgo.gameObject);
                }

                spriteRenderer.color = _color;
            }
        }
    }
}
