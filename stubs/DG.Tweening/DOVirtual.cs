// Stand-in for DOTween's DOVirtual (not the real package): a callback after a delay, as an empty timed sequence.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.duration = delay;
            s.onStepComplete = callback;
            s.isIndependentUpdate = ignoreTimeScale;
            s.target = callback;
            return s;
        }
    }
}
