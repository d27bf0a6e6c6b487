/*
 * Drives a Spine-animated character that stands on a progress line and moves off it.
 * AttachToPlatform starts a looping idle chosen by the line's animation type. Jump(UILineProgress)
 * stores the line and runs a side-specific list of delayed UnityEvents in a coroutine. The public
 * PlaySequence, HidePlatform and Jump(float) read that stored line, so they rely on
 * Jump(UILineProgress) having run first. PlaySequence chains Spine clips and waits each clip's
 * length before starting the next.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class UILineEventSpineCharater : UILineEventCharacter
{
    [SerializeField] private SkeletonGraphic _spine;

    [SpineAnimation]
    [SerializeField] private string _leftIdle;
    [SpineAnimation]
    [SerializeField] private string _rightIdle;

    [SerializeField, SpineAnimation] private string[] _leftJumpSequence;
    [SerializeField, SpineAnimation] private string[] _rightJumpSequence;

    /// <summary>
    /// Run in order by RunEvents, waiting each entry's delay before invoking it, so delays add up:
    /// delays 0.5 and 1 fire at 0.5 s and 1.5 s.
    /// </summary>
    [SerializeField] UILineEventSpineCharater.DelayedUnityEvent[] _leftJumpEvents;
    [SerializeField] UILineEventSpineCharater.DelayedUnityEvent[] _rightJumpEvents;
    [SerializeField] UILineEventSpineCharater.DelayedUnityEvent[] _stayEvents;

    private UILineProgress _line;

    [Serializable]
    public class DelayedUnityEvent
    {
        public UnityEvent unityEvent;
        public float delay;
    }
    public override void AttachToPlatform(UILineProgress line)
    {
        base.AttachToPlatform(line);

        // Only Left and Right set an idle; any other type leaves the current animation playing.
        switch (line.CharacterAnimationType)
        {
            case LineEventCharacterAnimationType.Left:
                PlaySpineAnimation(_leftIdle, true);
                break;
            case LineEventCharacterAnimationType.Right:
                PlaySpineAnimation(_rightIdle, true);
                break;
        }
    }

    public override void Jump(UILineProgress from)
    {
        _line = from;

        // Each type has its own event list; a type that matches no case starts no coroutine.
        switch (from.CharacterJumpType)
        {
            case LineEventCharacterAnimationType.Left:
                StartCoroutine(RunEvents(_leftJumpEvents));
                break;
            case LineEventCharacterAnimationType.Right:
                StartCoroutine(RunEvents(_rightJumpEvents));
                break;
            case LineEventCharacterAnimationType.Stay:
                StartCoroutine(RunEvents(_stayEvents));
                break;
            default:
                break;
        }
    }

    public void PlaySequence()
    {
        // Stay and any other type play no sequence here.
        switch (_line.CharacterJumpType)
        {
            case LineEventCharacterAnimationType.Left:
                StartCoroutine(PlaySequence(_leftJumpSequence));
                break;
            case LineEventCharacterAnimationType.Right:
                StartCoroutine(PlaySequence(_rightJumpSequence));
                break;
        }
    }

    public void HidePlatform(float duration)
    {
        _line.Hide(duration);
    }

    public void Jump(float duration)
    {
        // Tweens the world position to the stored line's jump target over the given number of
        // seconds.
        transform.DOMove(_line.JumpPosition.position, duration);
    }

    private IEnumerator PlaySequence(string[] animations)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            var index = i;
            // Only the final clip loops, so the character settles into the last animation.
            var time = PlaySpineAnimation(animations[index], index == animations.Length - 1);

            // The wait is skipped after the last clip. Example: clips of 0.4, 0.6 and 1.0 s start
            // at 0, 0.4 and 1.0 s.
            if (index < animations.Length - 1)
            {
                yield return new WaitForSeconds(time);
            }
        }
    }

    private IEnumerator RunEvents(DelayedUnityEvent[] events)
    {
        for (int i = 0; i < events.Length; i++)
        {
            yield return new WaitForSeconds(events[i].delay);
            events[i].unityEvent.Invoke();
        }
    }

    /// <summary>
    /// Replaces whatever plays on track 0 and returns the clip length in seconds; an unknown name
    /// plays nothing and returns 1 so callers still wait.
    /// </summary>
    private float PlaySpineAnimation(string animationName, bool loop)
    {
        var animation = _spine.SkeletonData.FindAnimation(animationName);

        if (animation != null)
        {
            _spine.AnimationState.SetAnimation(0, animationName, loop);
            return animation.duration;
        }

        return 1f;
    }
}
