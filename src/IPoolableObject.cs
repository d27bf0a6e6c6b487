/// <summary>
/// Pooled object that resets itself and sets up its pool.
/// </summary>
public interface IPoolableObject
{
    void Reset();
    void InitPool();
}
