/*
 * NextOp starts an operation's Do when the given promise resolves and returns that operation, so
 * calls chain into a sequence of load steps.
 */
using RSG;

public static class PromiseExtensions 
{
    public static IPromise NextOp(this IPromise promise, IGameLoadOperation nextOperation)
    {
        promise.Done(() => nextOperation.Do());
        return nextOperation;
    }
}
