// Stand-in for DOTween's Sequence (not the real package): tweens and callbacks laid out on one time line and driven by it.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public Tween tween;
            public TweenCallback callback;
            public float at;
        }

        private readonly List<Item> _items = new List<Item>();
        internal float lastTweenInsertTime;

        internal void DoInsert(float atPosition, Tween t)
        {
            TweenManager.RemoveActive(t);
            atPosition += t.delay;
            lastTweenInsertTime = atPosition;
            t.sequenceParent = this;
            t.creationLocked = true;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            t.autoKill = false;
            t.delay = t.elapsedDelay = 0f;
            t.delayComplete = true;
            t.isPlaying = true;
            t.sequencedPosition = atPosition;
            t.sequencedEndPosition = atPosition + t.duration * t.loops;
            if (t.sequencedEndPosition > duration)
            {
                duration = t.sequencedEndPosition;
            }
            Add(new Item { tween = t, at = atPosition });
        }

        internal void DoInsertCallback(float atPosition, TweenCallback callback)
        {
            if (atPosition > duration)
            {
                duration = atPosition;
            }
            Add(new Item { callback = callback, at = atPosition });
        }

        // Keeps items ordered by start time, in the order they were added.
        private void Add(Item item)
        {
            int i = _items.Count;
            while (i > 0 && _items[i - 1].at > item.at)
            {
                i--;
            }
            _items.Insert(i, item);
        }

        internal void DoPrependInterval(float interval)
        {
            foreach (var item in _items)
            {
                item.at += interval;
                if (item.tween != null)
                {
                    item.tween.sequencedPosition += interval;
                    item.tween.sequencedEndPosition += interval;
                }
            }
            lastTweenInsertTime += interval;
            duration += interval;
        }

        /// <summary>
        /// Startup does nothing in this stub. DOTween's Sequence startup sorts the content by
        /// position and fails a sequence that has no content and no callbacks, so such a sequence
        /// gets killed.
        /// </summary>
        internal override void Startup()
        {
        }

        internal override void ApplyAt(float at, float prevAt, UpdateMode mode)
        {
            if (at < prevAt)
            {
                // Going back: rewind the content, then play it forward again without callbacks.
                Run(LoopPosition(prevAt), 0f, UpdateMode.Goto, false);
                if (at > 0f)
                {
                    ApplyForward(0f, at, UpdateMode.Goto);
                }
                return;
            }
            ApplyForward(prevAt, at, mode);
        }

        // Walks the time line loop by loop from one elapsed time to a later one.
        private void ApplyForward(float from, float to, UpdateMode mode)
        {
            if (duration <= 0f)
            {
                if (from <= 0f)
                {
                    Run(0f, 0f, mode, true);
                }
                return;
            }
            int loop = (int)(from / duration);
            bool fresh = from <= 0f;
            while (true)
            {
                float loopEnd = (loop + 1) * duration;
                bool last = to < loopEnd || (loops > 0 && loop >= loops - 1);
                float a = LoopPosition(from);
                float b = last ? LoopPosition(to) : (loopType == LoopType.Yoyo && loop % 2 == 1 ? 0f : duration);
                Run(a, b, mode, fresh);
                if (last || !active)
                {
                    return;
                }
                loop++;
                from = loop * duration;
                fresh = true;
                if (loopType == LoopType.Restart)
                {
                    Run(duration, 0f, UpdateMode.Goto, false);
                }
            }
        }

        // Moves the content from one position inside a loop to another, firing callbacks passed on the way.
        private void Run(float a, float b, UpdateMode mode, bool includeStart)
        {
            if (b >= a)
            {
                for (int i = 0; i < _items.Count && active; i++)
                {
                    var item = _items[i];
                    if (item.callback != null)
                    {
                        if (mode == UpdateMode.Update && (item.at > a || (includeStart && item.at == a)) && item.at <= b)
                        {
                            item.callback();
                        }
                    }
                    else if (item.at <= b && item.tween.sequencedEndPosition >= a)
                    {
                        item.tween.Goto(b - item.at, mode);
                    }
                }
            }
            else
            {
                for (int i = _items.Count - 1; i >= 0 && active; i--)
                {
                    var item = _items[i];
                    if (item.callback != null)
                    {
                        if (mode == UpdateMode.Update && item.at >= b && item.at < a)
                        {
                            item.callback();
                        }
                    }
                    else if (item.at <= a && item.tween.sequencedEndPosition >= b && item.tween.startupDone)
                    {
                        item.tween.Goto(b - item.at, mode);
                    }
                }
            }
        }

        internal void KillContent()
        {
            foreach (var item in _items)
            {
                if (item.tween != null)
                {
                    item.tween.active = false;
                    if (item.tween is Sequence s)
                    {
                        s.KillContent();
                    }
                }
            }
        }
    }
}
