using UnityEngine;

/// <summary>
/// Provides UI animations for show and hide events.
/// </summary>
public abstract class UIElementBaseAnimation : MonoBehaviour
{
    /// <summary>
    /// The element that the show and hide animations move.
    /// </summary>
    public RectTransform TargetElement;

    public abstract void ShowElement(UIAnimationMode mode = UIAnimationMode.Default);

    public abstract void HideElement(UIAnimationMode mode = UIAnimationMode.Default);

    /// <summary>
    /// Used by cutscene steps to wait until the animation is done.
    /// </summary>
    public abstract bool IsAnimationPlaying();

}
