// Stand-in for RSG.Promise's IPromise (not the real package): a promise that settles without a value.
using System;

namespace RSG
{
    public interface IPromise
    {
        PromiseState CurState { get; }
        void Done(Action onResolved);
        IPromise Progress(Action<float> onProgress);
    }
}
