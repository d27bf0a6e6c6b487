/*
 * Container base that recycles row objects through a UIPool instead of creating and destroying
 * them. Init builds the pool from the element template and must run before any row is added. Rows
 * are taken from the pool and returned to it, and GetInstance does not use its origin to pick an
 * instance.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

public abstract class UIContainerWithPool<T, TOrigin> : UIContainer<T, TOrigin> where T : UIObject<TOrigin>, IPoolableObject
{
    public int initialPoolSize;
    public GameObject poolContainer;
    UIPool<T> _elementsPool;
    public void Init()
    {
        _elementsPool = new UIPool<T>(elementTemplate, elementsRoot, initialPoolSize, poolContainer);
    }

    protected override T GetInstance(TOrigin origin)
    {
        return _elementsPool.Get(true);
    }

    protected override void DestroyInstance(T uiObject)
    {
        _elementsPool.Destroy(uiObject);
    }

    protected override void DestroyAllInstances()
    {
        _elementsPool.DestroyAll();
    }
}
