// Stand-in for RSG.Promise's Promise (not the real package): the promise rules for a promise without a value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    /// <summary>
    /// A promise settles once, through Resolve or Reject; a second call throws. Settling swaps in
    /// fresh handler lists before running the old ones, so a callback added while they run goes
    /// through Subscribe's settled branch and runs at once. Progress reaches handlers only while
    /// the promise is pending. Done sends a rejection, or an exception thrown by its callback, to
    /// the static UnhandledException event.
    /// </summary>
    public class Promise : IPromise
    {
        private List<(Action resolved, Action<Exception> rejected)> _handlers = new List<(Action, Action<Exception>)>();
        private List<Action<float>> _progressHandlers = new List<Action<float>>();
        private Exception _rejectionException;

        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        public PromiseState CurState { get; private set; }

        public void Resolve()
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already in state: " + CurState);
            }
            CurState = PromiseState.Resolved;
            var handlers = _handlers;
            ClearHandlers();
            foreach (var h in handlers)
            {
                h.resolved();
            }
        }

        public void Reject(Exception ex)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to reject a promise that is already in state: " + CurState);
            }
            _rejectionException = ex;
            CurState = PromiseState.Rejected;
            var handlers = _handlers;
            ClearHandlers();
            foreach (var h in handlers)
            {
                h.rejected(ex);
            }
        }

        public void ReportProgress(float progress)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to report progress on a promise that is already in state: " + CurState);
            }
            foreach (var h in _progressHandlers.ToArray())
            {
                h(progress);
            }
        }

        private void ClearHandlers()
        {
            _handlers = new List<(Action, Action<Exception>)>();
            _progressHandlers = new List<Action<float>>();
        }

        // Runs the matching callback now when settled, else when the promise settles.
        private void Subscribe(Action onResolved, Action<Exception> onRejected)
        {
            if (CurState == PromiseState.Resolved)
            {
                onResolved();
            }
            else if (CurState == PromiseState.Rejected)
            {
                onRejected(_rejectionException);
            }
            else
            {
                _handlers.Add((onResolved, onRejected));
            }
        }

        public void Done(Action onResolved)
        {
            Subscribe(() =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception ex)
                {
                    PropagateUnhandledException(this, ex);
                }
            }, ex => PropagateUnhandledException(this, ex));
        }

        public IPromise Progress(Action<float> onProgress)
        {
            if (CurState == PromiseState.Pending && onProgress != null)
            {
                _progressHandlers.Add(onProgress);
            }
            return this;
        }

        internal static void PropagateUnhandledException(object sender, Exception ex)
        {
            UnhandledException?.Invoke(sender, new ExceptionEventArgs(ex));
        }

        public static IPromise All(params IPromise[] promises) => Combine(promises, true);

        public static IPromise Race(params IPromise[] promises) => Combine(promises, false);

        // All resolves when every promise has and reports the mean progress; Race settles with the
        // first promise to settle and reports the highest progress. Both reject with the first rejection.
        private static IPromise Combine(IPromise[] promises, bool all)
        {
            if (promises.Length == 0)
            {
                if (!all)
                {
                    throw new InvalidOperationException("At least 1 input promise must be provided for Race");
                }
                var empty = new Promise();
                empty.Resolve();
                return empty;
            }
            var result = new Promise();
            var progress = new float[promises.Length];
            int remaining = promises.Length;
            for (int i = 0; i < promises.Length; i++)
            {
                int index = i;
                promises[i].Progress(v =>
                {
                    progress[index] = v;
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.ReportProgress(all ? progress.Average() : progress.Max());
                    }
                });
                var source = promises[i] as Promise;
                source.Subscribe(() =>
                {
                    progress[index] = 1f;
                    if ((!all || --remaining <= 0) && result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
                    }
                }, ex =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Reject(ex);
                    }
                });
            }
            return result;
        }
    }
}
