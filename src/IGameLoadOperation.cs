/*
 * Loading step that is also an RSG IPromise; Do runs it.
 */
using RSG;

public interface IGameLoadOperation:IPromise
{
    void Do();
}
