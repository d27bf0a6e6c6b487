// Stand-in for DOTween's DOTween class (not the real package): creates tweens and sequences and controls tweens by target or id.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            TweenManager.Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t) { add = (a, b) => a + b });

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped) { add = (a, b) => a + b });

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped) { add = (a, b) => a + b });

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Color>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t) { add = (a, b) => a + b });

        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        // Tweens are kept in lists that grow as needed, so there is nothing to reserve.
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        /// <summary>
        /// A null targetOrId is not turned away in this stub: Filter then matches each active tween
        /// whose target or id is null, since Equals(null, null) is true, and restarts them all,
        /// whereas DOTween's Restart returns 0 at once for a null targetOrId.
        /// </summary>
        public static int Restart(object targetOrId, bool includeDelay = true)
        {
            var tweens = TweenManager.Filter(targetOrId);
            tweens.ForEach(t => t.Restart(includeDelay));
            return tweens.Count;
        }

        public static int Restart(object target, object id, bool includeDelay = true)
        {
            if (target == null || id == null)
            {
                return 0;
            }
            var tweens = TweenManager.Filter(target, id, true);
            tweens.ForEach(t => t.Restart(includeDelay));
            return tweens.Count;
        }
    }
}
