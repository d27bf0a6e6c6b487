using System;
using UnityEngine;

public partial class PoolManager : MonoSingleton<PoolManager>
{
    public static PoolManager GetInstance()
    {
        // Creates the singleton on first use when none exists yet.
        return HasInstance ? Instance : CreateInstance(false);
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Each pool gets its own child object under the manager so pooled objects are grouped in the
    /// hierarchy.
    /// </summary>
    private void InitPool<T>(string poolName, Func<string, T> objGenerator, out UnityPool<T> targetPool,
        bool activePool)
        where T : UnityEngine.Object, IUnityPoolable
    {
        var poolParent = new GameObject(poolName);
        poolParent.transform.SetParent(transform);
        targetPool = new UnityPool<T>(objGenerator, poolParent.transform, activePool);
    }

 

    public void Precache()
    {
    }
}
