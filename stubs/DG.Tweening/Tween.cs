// Stand-in for DOTween's Tween (not the real package): a tween's state, its time line (delay, loops, ease) and its callbacks.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal enum UpdateMode
    {
        Update,
        Goto
    }

    public abstract class Tween
    {
        public object target;
        internal object id;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        internal bool delayComplete = true;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool isComplete;
        internal bool startupDone;
        internal bool creationLocked;
        internal bool playedOnce;
        internal Sequence sequenceParent;
        internal float sequencedPosition;
        internal float sequencedEndPosition;

        // Time played so far, loops included, delay excluded.
        internal float elapsed;

        /// <summary>
        /// This is read-only in this stub, while DOTween's fullPosition also has a setter that
        /// sends the tween to the given position.
        /// </summary>
        public float fullPosition => elapsed;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal int CompletedLoops(float at)
        {
            if (duration <= 0f)
            {
                return at > 0f || isComplete ? Math.Max(loops, 1) : 0;
            }
            int done = (int)(at / duration);
            return loops < 0 ? done : Math.Min(done, loops);
        }

        // Position inside the current loop, running backwards on odd Yoyo loops.
        internal float LoopPosition(float at)
        {
            if (duration <= 0f)
            {
                return 0f;
            }
            int loop;
            float pos;
            if (loops > 0 && at >= FullDuration)
            {
                loop = loops - 1;
                pos = duration;
            }
            else
            {
                loop = (int)(at / duration);
                pos = at - loop * duration;
            }
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;
        }

        internal float Eased(float pos) => EaseManager.Evaluate(easeType, easeCurve, pos, duration);

        // Reads the start values, once, when the tween first moves.
        internal abstract void Startup();

        internal void EnsureStartup()
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
        }

        // Applies the state at position at, coming from prevAt.
        internal abstract void ApplyAt(float at, float prevAt, UpdateMode mode);

        internal void Goto(float to, UpdateMode mode)
        {
            EnsureStartup();
            if (!playedOnce && mode == UpdateMode.Update)
            {
                playedOnce = true;
                onStart?.Invoke();
                if (!active)
                {
                    return;
                }
            }
            float from = elapsed;
            int prevLoops = CompletedLoops(from);
            bool wasComplete = isComplete;
            if (loops > 0 || duration <= 0f)
            {
                to = Mathf.Clamp(to, 0f, duration <= 0f ? 0f : FullDuration);
            }
            elapsed = to;
            if (duration <= 0f)
            {
                isComplete = !isBackwards;
            }
            else
            {
                isComplete = isBackwards ? to <= 0f : loops > 0 && to >= FullDuration;
            }
            if (duration <= 0f && wasComplete && isComplete)
            {
                return;
            }
            ApplyAt(to, from, mode);
            if (!active)
            {
                return;
            }
            onUpdate?.Invoke();
            if (CompletedLoops(to) != prevLoops && onStepComplete != null && active)
            {
                onStepComplete();
            }
            if (isComplete && !wasComplete && active)
            {
                if (sequenceParent == null)
                {
                    isPlaying = false;
                }
                onComplete?.Invoke();
            }
        }

        // One engine step for a tween that is not inside a sequence.
        internal void Update(float dt)
        {
            creationLocked = true;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            Goto(isBackwards ? elapsed - dt : elapsed + dt, UpdateMode.Update);
            if (isComplete && autoKill && active)
            {
                TweenManager.Kill(this);
            }
        }

        // Back to the start (delay included when asked), values reset, paused.
        internal void Rewind(bool includeDelay)
        {
            isPlaying = false;
            playedOnce = false;
            if (includeDelay && delay > 0f)
            {
                elapsedDelay = 0f;
                delayComplete = false;
            }
            isComplete = false;
            EnsureStartup();
            float from = elapsed;
            elapsed = 0f;
            ApplyAt(0f, from, UpdateMode.Goto);
        }
    }
}
