// Stand-in for DOTween Pro's DOTweenAnimationType (not the real package): what a DOTweenAnimation component animates.
namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Color,
        Fade
    }
}
