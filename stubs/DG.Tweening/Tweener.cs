// Stand-in for DOTween's Tweener (not the real package): a tween that moves one value from its start (read when it starts) to an end value.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal bool isRelative;

        // Makes the tween run from its end value back to the current one.
        internal virtual void From()
        {
        }
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private T _start;
        private T _end;
        internal Func<T, T, T> add;
        internal Func<T, T, T> adjustEnd;
        private bool _isFrom;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _end = endValue;
            _lerp = lerp;
            this.duration = duration;
        }

        internal override void Startup()
        {
            if (_isFrom)
            {
                return;
            }
            _start = _getter();
            if (isRelative)
            {
                _end = add(_start, _end);
            }
            if (adjustEnd != null)
            {
                _end = adjustEnd(_start, _end);
            }
        }

        // Jumps to the given end value now and runs back to the current one.
        internal override void From()
        {
            startupDone = true;
            T current = _getter();
            _start = isRelative ? add(current, _end) : _end;
            _end = current;
            if (adjustEnd != null)
            {
                _end = adjustEnd(_start, _end);
            }
            _isFrom = true;
            _setter(_start);
        }

        internal override void ApplyAt(float at, float prevAt, UpdateMode mode)
        {
            _setter(duration <= 0f ? (isComplete ? _end : _start) : _lerp(_start, _end, Eased(LoopPosition(at))));
        }
    }
}
