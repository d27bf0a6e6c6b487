/*
 * Singleton that owns lazily created effect pools, one per prefab name. On first access, each pool
 * property calls NewPool. NewPool creates a child GameObject under this manager and a UnityPool
 * that loads instances by name from ContentAssistant. PrefabPool wraps that UnityPool, so callers
 * get and return objects without passing the prefab name.
 */
using System;
using Match3Engine;
using UnityEngine;

public class PoolManager : MonoSingleton<PoolManager>
{
    /// <summary>
    /// Returns the existing singleton or creates one when none exists yet.
    /// </summary>
    public static PoolManager GetInstance()
    {
        return HasInstance ? Instance : CreateInstance(false);
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// activePool is passed to UnityPool, whose constructor sets the new parent GameObject's active
    /// state to match it.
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

    private PrefabPool<EffectBase> _collectChip;
    private PrefabPool<EffectBase> _bombEmergence;
    private PrefabPool<EffectBase> _rainbowChipsDefeat;
    private PrefabPool<EffectBase> _rainbowFlyCrush;
    private PrefabPool<EffectBase> _rainbowMixCrush;
    private PrefabPool<EffectBase> _hammerBooster;
    private PrefabPool<EffectBase> _hammerBoosterCrush;
    private PrefabPool<SmoothLightning> _rainbowLightning;

    /// <summary>
    /// Each pool is created on the first read through ??, and later reads return the same pool
    /// object.
    /// </summary>
    public PrefabPool<EffectBase> CollectChip_Pool => _collectChip ?? (_collectChip = NewPool<EffectBase>("CollectChip"));
    public PrefabPool<EffectBase> BombEmergenceEffect_Pool => _bombEmergence ?? (_bombEmergence = NewPool<EffectBase>("BombEmergenceEffect"));
    public PrefabPool<EffectBase> RainbowChipsDefeatEffect_Pool => _rainbowChipsDefeat ?? (_rainbowChipsDefeat = NewPool<EffectBase>("RainbowChipsDefeatEffect"));
    public PrefabPool<EffectBase> RainbowFlyCrushEffect_Pool => _rainbowFlyCrush ?? (_rainbowFlyCrush = NewPool<EffectBase>("RainbowFlyCrushEffect"));
    public PrefabPool<EffectBase> RainbowMixCrushEffect_Pool => _rainbowMixCrush ?? (_rainbowMixCrush = NewPool<EffectBase>("RainbowMixCrushEffect"));
    public PrefabPool<EffectBase> HammerBoosterEffect_Pool => _hammerBooster ?? (_hammerBooster = NewPool<EffectBase>("HammerBoosterEffect"));
    public PrefabPool<EffectBase> HammerBoosterCrushEffect_Pool => _hammerBoosterCrush ?? (_hammerBoosterCrush = NewPool<EffectBase>("HammerBoosterCrushEffect"));
    public PrefabPool<SmoothLightning> RainbowLightning_Pool => _rainbowLightning ?? (_rainbowLightning = NewPool<SmoothLightning>("RainbowLightning"));

    private PrefabPool<T> NewPool<T>(string prefabName) where T : Component, IUnityPoolable
    {
        // Every pool created here is active, so stored objects are deactivated and taken objects
        // are activated again.
        InitPool(prefabName, n => ContentAssistant.Instance.GetItem<T>(n), out UnityPool<T> pool, true);
        return new PrefabPool<T>(pool, prefabName);
    }

    /// <summary>A pool of one prefab.</summary>
    public sealed class PrefabPool<T> where T : UnityEngine.Object, IUnityPoolable
    {
        private readonly UnityPool<T> _pool;
        private readonly string _prefabName;

        public PrefabPool(UnityPool<T> pool, string prefabName)
        {
            _pool = pool;
            _prefabName = prefabName;
        }

        public T GetObject()
        {
            return _pool.GetObject(_prefabName);
        }

        /// <summary>
        /// UnityPool files the object under its GameObject name, which it set to the prefab name
        /// when creating the object.
        /// </summary>
        public void PutObject(T obj)
        {
            _pool.PutObject(obj);
        }
    }
}
