// Stand-in for DOTween's TweenExtensions (not the real package): control and query calls on a tween; invalid (null, killed) or nested tweens are ignored as DOTween does.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        private static bool Valid(Tween t) => t != null && t.active && t.sequenceParent == null;

        public static T Play<T>(this T t) where T : Tween
        {
            if (Valid(t) && (t.isBackwards ? t.elapsed > 0f : !t.isComplete))
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Valid(t))
            {
                t.isPlaying = false;
            }
            return t;
        }

        /// <summary>
        /// This is internal in this stub, whereas DOTween offers PlayBackwards as a public
        /// extension.
        /// </summary>
        internal static void PlayBackwards(this Tween t)
        {
            if (Valid(t))
            {
                t.isBackwards = true;
                t.Play();
            }
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (Valid(t))
            {
                t.isBackwards = false;
                t.Rewind(includeDelay);
                if (t.active)
                {
                    t.isPlaying = true;
                }
            }
        }

        // withCallbacks also fires a sequence's inner callbacks on the way to the end.
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (!Valid(t) || t.loops < 0)
            {
                return;
            }
            t.delayComplete = true;
            t.isBackwards = false;
            t.Goto(t.FullDuration, withCallbacks ? UpdateMode.Update : UpdateMode.Goto);
            if (t.active && t.isComplete && t.autoKill)
            {
                TweenManager.Kill(t);
            }
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Valid(t))
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            if (t.active)
            {
                TweenManager.Kill(t);
            }
        }

        public static void ForceInit(this Tween t)
        {
            if (Valid(t))
            {
                t.EnsureStartup();
            }
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying;

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
            {
                return -1f;
            }
            return includeLoops ? t.FullDuration : t.duration;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
            {
                return -1f;
            }
            if (includeLoops)
            {
                return t.FullDuration <= 0f || float.IsInfinity(t.FullDuration) ? 0f : t.elapsed / t.FullDuration;
            }
            return t.duration <= 0f ? 0f : (t.elapsed >= t.FullDuration ? 1f : t.elapsed % t.duration / t.duration);
        }
    }
}
