// Stand-in for Unity (not the engine): coroutines and yield instructions - Coroutine, WaitForSeconds (game time), WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction, WaitUntil, WaitWhile, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) => _seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float _until = -1f;

        public WaitForSecondsRealtime(float time) => waitTime = time;

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < _until;
                if (!wait) _until = -1f;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => _predicate();
    }

    /// <summary>
    /// Unity's AsyncOperation also has a completed event and a priority, which this stub lacks.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    // A running coroutine: a stack of IEnumerators (nested ones run inside it) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private List<Coroutine> _waiters;
        private object _wait;
        private float _resumeAt;
        private int _yieldFrame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame => !_done && _wait is WaitForEndOfFrame;

        // Ready to go on after Update: a frame has passed since it yielded and what it waits for is over.
        internal bool ReadyAfterUpdate
        {
            get
            {
                if (_done || _wait is Coroutine || _wait is WaitForEndOfFrame || _yieldFrame >= Time.frameCount) return false;
                if (_wait is WaitForSeconds) return Time.time >= _resumeAt;
                if (_wait is AsyncOperation op) return op.isDone;
                return true;
            }
        }

        internal void Resume()
        {
            _wait = null;
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                if (y is Coroutine co)
                {
                    if (co._done) continue;
                    (co._waiters ??= new List<Coroutine>()).Add(this);
                }
                _wait = y;
                _yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) _resumeAt = Time.time + w._seconds;
                return;
            }
        }

        internal void Stop()
        {
            if (_done) return;
            _done = true;
            _stack.Clear();
            EngineLoop.s_coroutines.Remove(this);
            if (_waiters == null) return;
            foreach (Coroutine w in _waiters)
            {
                if (!w._done && w._wait == this) w.Resume();
            }
        }
    }
}
