/*
 * Collects typed parameters into a pending event struct and, on Send, hands that struct to the
 * callback given at construction, so events can be queued rather than dispatched at once. AddParam
 * calls must come before the Send they belong to. Each Send stamps the name and filter on the
 * event, passes it to the callback, then resets the pending state.
 */
using System;
using System.Collections.Generic;

public struct AnalyticsDelayedEvent
{
    public string EventName { get; set; }
    public List<KeyValuePair<string, string>> DictStrings { get; set; }
    public List<KeyValuePair<string, int>> DictInts { get; set; }
    public List<KeyValuePair<string, double>> DictFloats { get; set; }
    public AnalyticsSenderFilter Filter { get; set; }
}

public class AnalyticsDelayedEventSender : IAnalyticsCustomEventsSender
{
    /// <summary>
    /// Pending event; each of its lists stays null until the first parameter of that type arrives.
    /// </summary>
    private AnalyticsDelayedEvent _event;
    private Action<AnalyticsDelayedEvent> _addMethod;

    public AnalyticsDelayedEventSender(Action<AnalyticsDelayedEvent> addMethod)
    {
        _addMethod = addMethod;
    }

    public void AddParam(string key, int value)
    {
        if (_event.DictInts == null)
            _event.DictInts = new List<KeyValuePair<string, int>>();
        _event.DictInts.Add(new KeyValuePair<string, int>(key, value));
    }

    public void AddParam(string key, double value)
    {
        if (_event.DictFloats == null)
            _event.DictFloats = new List<KeyValuePair<string, double>>();
        _event.DictFloats.Add(new KeyValuePair<string, double>(key, value));
    }

    public void AddParam(string key, string value)
    {
        if (_event.DictStrings == null)
            _event.DictStrings = new List<KeyValuePair<string, string>>();
        _event.DictStrings.Add(new KeyValuePair<string, string>(key, value));
    }

    public void Send(string eventName, AnalyticsSenderFilter filter = AnalyticsSenderFilter.None)
    {
        _event.EventName = eventName;
        _event.Filter = filter;
        
        _addMethod(_event);
        // Resetting to a new struct gives the next event null lists, so the event already handed
        // over keeps its own lists untouched.
        _event = new AnalyticsDelayedEvent();
    }
}
