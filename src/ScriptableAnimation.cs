/*
 * Base asset for reusable per-object animations. Subclasses reset an object, create an animation
 * for it and report a duration, and AddAnimation creates one animation and plays it after a global
 * delay.
 */
using UnityEngine;

public abstract class ScriptableAnimation : ScriptableObject
{
    public abstract void Reset(CachedGameObject cgo);

    public abstract IBuildingAnimation CreateAnimation(CachedGameObject cgo, ScriptableAnimationParams animParams,
        float durationMultiplier = 1f);

    public abstract float CalculateDuration();

    public virtual void AddAnimation(CachedGameObject cgo, ScriptableAnimationParams animParams,
        float durationMultiplier = 1f, float globalDelay = 0f)
    {
        // The animation is created immediately, so any setup inside CreateAnimation happens now;
        // only Play waits for the delay.
        var animation = CreateAnimation(cgo, animParams, durationMultiplier);
        InvokeHelper.Invoke(() => { animation.Play(); }, globalDelay);
    }
}
