// Stand-in for DOTween's TweenSettingsExtensions (not the real package): chained settings, callbacks and the Sequence building calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        private static bool Alive(Tween t) => t != null && t.active;

        private static bool Open(Tween t) => Alive(t) && !t.creationLocked;

        // Applies a setting when allowed (most need a live tween, some one not yet started); the tween comes back for chaining either way.
        private static T Set<T>(T t, bool allowed, Action<T> apply) where T : Tween
        {
            if (allowed)
            {
                apply(t);
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, Alive(t), x => x.easeType = ease);

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween => Set(t, Alive(t), x =>
        {
            x.easeType = Ease.INTERNAL_Custom;
            x.easeCurve = animCurve;
        });

        public static T SetDelay<T>(this T t, float delay) where T : Tween => Set(t, Open(t), x =>
        {
            x.delay = delay;
            x.delayComplete = delay <= 0f;
        });

        public static T SetLoops<T>(this T t, int loops) where T : Tween =>
            Set(t, Open(t), x => x.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => Set(t, Open(t), x =>
        {
            x.SetLoops(loops);
            x.loopType = loopType;
        });

        public static T SetTarget<T>(this T t, object target) where T : Tween => Set(t, Alive(t), x => x.target = target);

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween => Set(t, Alive(t), x => x.onStart = action);

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => Set(t, Alive(t), x => x.onUpdate = action);

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, Alive(t), x => x.onComplete = action);

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween => Set(t, Alive(t), x => x.onKill = action);

        // A tween joins a sequence only when it is alive and not already nested, and while the sequence has not started.
        private static bool CanAdd(Sequence s, Tween t) =>
            Open(s) && Alive(t) && t.sequenceParent == null && t != s;

        public static Sequence Append(this Sequence s, Tween t) => Set(s, CanAdd(s, t), x => x.DoInsert(x.duration, t));

        public static Sequence Join(this Sequence s, Tween t) => Set(s, CanAdd(s, t), x => x.DoInsert(x.lastTweenInsertTime, t));

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => Set(s, CanAdd(s, t), x => x.DoInsert(atPosition, t));

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) =>
            Set(s, Open(s) && callback != null, x => x.DoInsertCallback(x.duration, callback));

        public static Sequence PrependInterval(this Sequence s, float interval) => Set(s, Open(s), x => x.DoPrependInterval(interval));
    }
}
