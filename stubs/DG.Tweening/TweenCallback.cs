// Stand-in for DOTween's TweenCallback (not the real package): the callback signature for tween events.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
