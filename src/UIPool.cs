/*
 * Free copies wait inactive in a stack under the pool container, and copies that have been handed
 * out are tracked in _used. Get pops a free copy or instantiates a new one, then moves it under
 * the root as the last sibling. Destroy takes back only copies found in _used, resets them and
 * parks them again. InitPool runs once per copy, when it is created.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of a UI template: Get takes one from the pool (or makes one) under the root,
/// Destroy parks it back in the pool container.
/// </summary>
public class UIPool<T> where T : Component, IPoolableObject
{
    private readonly T _template;
    private readonly Transform _root;
    private readonly GameObject _poolContainer;
    private readonly Stack<T> _free = new Stack<T>();
    private readonly List<T> _used = new List<T>();

    public UIPool(T template, Transform root, int initialSize, GameObject poolContainer)
    {
        _template = template;
        _root = root;
        _poolContainer = poolContainer;
        for (int i = 0; i < initialSize; i++)
        {
            var element = Object.Instantiate(_template, _poolContainer.transform, false);
            element.InitPool();
            element.gameObject.SetActive(false);
            _free.Push(element);
        }
    }

    public T Get(bool activate = true)
    {
        T element;
        if (_free.Count > 0)
        {
            element = _free.Pop();
            element.transform.SetParent(_root, false);
        }
        else
        {
            element = Object.Instantiate(_template, _root, false);
            element.InitPool();
        }
        element.transform.SetAsLastSibling();
        element.gameObject.SetActive(activate);
        _used.Add(element);
        return element;
    }

    public void Destroy(T element)
    {
        // A copy this pool did not hand out, or one already returned, is ignored, so a double
        // return cannot push it onto the stack twice.
        if (!_used.Remove(element))
            return;
        element.Reset();
        element.gameObject.SetActive(false);
        element.transform.SetParent(_poolContainer.transform, false);
        _free.Push(element);
    }

    public void DestroyAll()
    {
        // Loops over a copy of the list because Destroy removes entries from _used during the
        // loop.
        foreach (var element in _used.ToArray())
        {
            Destroy(element);
        }
    }
}
