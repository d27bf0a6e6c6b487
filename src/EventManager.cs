using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sends a call to every handler of an interface: the handlers subscribed to it and the active
/// components of the scenes.
/// </summary>
public class EventManager
{
    private static EventManager _instance;

    private readonly List<IEventHandler> _handlers = new List<IEventHandler>();

    public static EventManager Instance
    {
        get { return _instance ?? (_instance = new EventManager()); }
    }

    public void Subscribe(IEventHandler handler)
    {
        if (!_handlers.Contains(handler))
        {
            _handlers.Add(handler);
        }
    }

    public void Unsubscribe(IEventHandler handler)
    {
        _handlers.Remove(handler);
    }

    public void Call<T>(Action<T> call) where T : class
    {
        foreach (var handler in GetHandlers<T>())
        {
            call(handler);
        }
    }

    /// <summary>
    /// Only the first handler gets the call: the lowest in their own order when they are comparable.
    /// </summary>
    public void CallFirst<T>(Action<T> call) where T : class
    {
        var handlers = GetHandlers<T>();
        if (handlers.Count == 0)
        {
            return;
        }
        if (handlers.All(x => x is IComparable<T>))
        {
            handlers.Sort((a, b) => ((IComparable<T>)a).CompareTo(b));
        }
        call(handlers[0]);
    }

    private List<T> GetHandlers<T>() where T : class
    {
        return _handlers.OfType<T>()
            .Concat(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<T>())
            .Distinct()
            .ToList();
    }
}
