/// <summary>
/// Hooks called on entering and leaving an object pool.
/// </summary>
public interface IPoolable
{
    void OnPoolEnter();
    void OnPoolExit();
}
