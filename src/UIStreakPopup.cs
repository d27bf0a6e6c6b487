/*
 * Base for the streak popups. Init caches the event's StreakEventPart for subclasses to use. The
 * public PlaySpineAnimation plays the clip listed for the current pack index, looping it when the
 * inspector flag is set.
 */
using Spine.Unity;
using UnityEngine;

public class UIStreakPopup : UIEventWindow
{
    [SerializeField] private SkeletonGraphic _skeletonGraphic;
    /// <summary>
    /// One clip name per pack, read by pack index.
    /// </summary>
    [SerializeField, SpineAnimation] private string[] _animations;
    [SerializeField] private bool _loopAnimation;
    [SerializeField] private float _spineAnimDelay;

    protected StreakEventPart _streakEventPart;

    public override void Init(SpecialEventItem specialEvent)
    {
        base.Init(specialEvent);
        _streakEventPart = specialEvent.GetPart<StreakEventPart>();
    }

    public void PlaySpineAnimation()
    {
        PlaySpineAnimation(_animations[_streakEventPart.GetPackIndex()], _loopAnimation);
    }

    /// <summary>
    /// Replaces track 0 and returns the clip length, or 1 when the name is not found and nothing
    /// plays; the public overload ignores the value.
    /// </summary>
    private float PlaySpineAnimation(string animationName, bool loop)
    {
        var animation = _skeletonGraphic.SkeletonData.FindAnimation(animationName);

        if (animation != null)
        {
            _skeletonGraphic.AnimationState.SetAnimation(0, animationName, loop);
            return animation.duration;
        }
        
        return 1f;
    }
}
