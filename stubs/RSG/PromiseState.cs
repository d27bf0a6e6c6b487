// Stand-in for RSG.Promise's PromiseState (not the real package): the settled state of a promise.
namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
