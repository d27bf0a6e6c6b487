/// <summary>
/// A pooled container; a locked object may name one as its parent.
/// </summary>
public abstract class UIContainerWithPools<T, TOrigin> : UIContainerWithPool<T, TOrigin>
    where T : UIObject<TOrigin>, IPoolableObject
{
}
