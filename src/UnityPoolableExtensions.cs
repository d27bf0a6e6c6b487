using UnityEngine;

/// <summary>Despawn for any pooled object: it hands itself back to its pool, or is destroyed when it has none.</summary>
public static class UnityPoolableExtensions
{
    public static void Despawn(this IUnityPoolable poolable)
    {
        if (poolable.DespawnAction != null)
            poolable.DespawnAction();
        else
            Object.Destroy(poolable.gameObject);
    }
}
