/*
 * Pools Unity objects per prefab name. On the first use of each name, it creates a Pool<T> and a
 * child Transform named "[Pool]" plus that name. New objects come from the generator, are renamed
 * to the prefab name and receive a DespawnAction that returns them here. In active mode, stored
 * objects are deactivated and taken objects are reactivated. OnPoolExit runs on each take and
 * OnPoolEnter runs on each return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityPool<T> where T : UnityEngine.Object, IUnityPoolable
{
    private readonly Dictionary<string, Pool<T>> _objectPools;
    private readonly Func<string, T> _objectGenerator;
    private readonly Dictionary<string, Transform> _objParents;
    private readonly Transform _poolParent;

    private readonly bool _active;

    /// <summary>
    /// Throws on a null generator. The parent GameObject's active state is set to activePool.
    /// </summary>
    public UnityPool(Func<string, T> objGenerator, Transform parent, bool activePool = false)
    {
        if (objGenerator == null)
            throw new ArgumentNullException();

        _objectPools = new Dictionary<string, Pool<T>>();
        _objParents = new Dictionary<string, Transform>();
        _objectGenerator = objGenerator;
        _poolParent = parent;
        _active = activePool;
        _poolParent.gameObject.SetActive(_active);
    }

    public void Precache(string prefabName, int count)
    {
        if (!_objectPools.ContainsKey(prefabName))
            CreateNewPool(prefabName);

        for (int i = 0; i < count; i++)
            _objectPools[prefabName].PutObject(CreateNewObject(prefabName));
    }

    public T GetObject(string prefabName)
    {
        if (!_objectPools.ContainsKey(prefabName))
            CreateNewPool(prefabName);

        // An empty pool does not fail; a fresh object is built instead.
        var obj = !_objectPools[prefabName].IsEmpty ? _objectPools[prefabName].GetObject() : CreateNewObject(prefabName);

        if (_active)
            obj.gameObject.SetActive(true);

        obj.OnPoolExit();

        return obj;
    }

    public void PutObject(T item)
    {
        // The pool key is the object's current GameObject name, so an object renamed after
        // creation is filed under a different pool.
        if (!_objectPools.ContainsKey(item.gameObject.name))
            CreateNewPool(item.gameObject.name);

        if (_active)
            item.gameObject.SetActive(false);

        item.gameObject.transform.SetParent(_objParents[item.gameObject.name]);

        _objectPools[item.gameObject.name].PutObject(item);

        item.OnPoolEnter();
    }

    private T CreateNewObject(string prefabName)
    {
        var newObj = _objectPools[prefabName].ObjectGenerator();
        // The rename is what lets PutObject find the right pool later, through DespawnAction or a
        // direct call.
        newObj.gameObject.name = prefabName;


        if (_active)
            newObj.gameObject.SetActive(false);

        newObj.gameObject.transform.SetParent(_objParents[prefabName]);

        newObj.DespawnAction = () =>
        {
            PutObject(newObj);
        };

        return newObj;
    }

    private void CreateNewPool(string prefabName)
    {
        _objectPools.Add(prefabName, new Pool<T>(() => _objectGenerator.Invoke(prefabName)));

        var parent = new GameObject("[Pool]" + prefabName).transform;
        parent.SetParent(_poolParent);

        _objParents.Add(prefabName, parent);
    }

    private void Clear()
    {
        foreach (string name in _objectPools.Keys)
        {
            foreach (T item in _objectPools[name].GetObjectReferences())
                UnityEngine.Object.Destroy(item);

            _objectPools[name].Clear();
        }

        _objectPools.Clear();

        foreach (Transform parent in _objParents.Values)
            UnityEngine.Object.Destroy(parent);

        _objParents.Clear();
    }
}
