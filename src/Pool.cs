using System;
using System.Collections.Generic;

/// <summary>A stack of reusable objects; an empty pool makes a new one with its generator.</summary>
public class Pool<T> where T : class
{
    private readonly Stack<T> _objects = new Stack<T>();

    public Pool(Func<T> objectGenerator)
    {
        ObjectGenerator = objectGenerator;
    }

    public Func<T> ObjectGenerator { get; }

    public bool IsEmpty => _objects.Count == 0;

    public T GetObject()
    {
        return IsEmpty ? ObjectGenerator() : _objects.Pop();
    }

    public void PutObject(T obj)
    {
        _objects.Push(obj);
    }

    public IEnumerable<T> GetObjectReferences()
    {
        return _objects;
    }

    public void Clear()
    {
        _objects.Clear();
    }
}
