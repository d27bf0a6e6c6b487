// Stand-in for DOTween's TweenSettingsExtensions (not the real package): chained settings, callbacks and the Sequence building calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        private static bool Open(Tween t) => t != null && t.active && !t.creationLocked;

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
            }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = Ease.INTERNAL_Custom;
                t.easeCurve = animCurve;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (Open(t))
            {
                t.delay = delay;
                t.delayComplete = delay <= 0f;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (Open(t))
            {
                t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (Open(t))
            {
                t.SetLoops(loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active)
            {
                t.target = target;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onKill = action;
            }
            return t;
        }

        // A tween joins a sequence only when it is alive and not already nested, and while the sequence has not started.
        private static bool CanAdd(Sequence s, Tween t) =>
            Open(s) && t != null && t.active && t.sequenceParent == null && t != s;

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (CanAdd(s, t))
            {
                s.DoInsert(s.duration, t);
            }
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (CanAdd(s, t))
            {
                s.DoInsert(s.lastTweenInsertTime, t);
            }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (CanAdd(s, t))
            {
                s.DoInsert(atPosition, t);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (Open(s) && callback != null)
            {
                s.DoInsertCallback(s.duration, callback);
            }
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (Open(s))
            {
                s.DoPrependInterval(interval);
            }
            return s;
        }
    }
}
