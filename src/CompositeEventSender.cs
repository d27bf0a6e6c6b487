/// <summary>
/// Sends each custom event, with its parameters, through every sender it holds.
/// </summary>
public class CompositeEventSender : IAnalyticsCustomEventsSender
{
    /// <summary>
    /// Senders get every call in the order they were passed in.
    /// </summary>
    private readonly IAnalyticsCustomEventsSender[] _senders;

    /// <summary>
    /// With no arguments the array is empty and every call does nothing.
    /// </summary>
    public CompositeEventSender(params IAnalyticsCustomEventsSender[] senders)
    {
        _senders = senders;
    }

    /// <summary>
    /// Each parameter is forwarded to every sender in turn; the overloads differ only in value
    /// type.
    /// </summary>
    public void AddParam(string key, string value)
    {
        foreach (var sender in _senders)
        {
            sender.AddParam(key, value);
        }
    }

    public void AddParam(string key, double value)
    {
        foreach (var sender in _senders)
        {
            sender.AddParam(key, value);
        }
    }

    public void AddParam(string key, int value)
    {
        foreach (var sender in _senders)
        {
            sender.AddParam(key, value);
        }
    }

    /// <summary>
    /// The same filter goes to every sender, and nothing is skipped here.
    /// </summary>
    public void Send(string eventName, AnalyticsSenderFilter filter = AnalyticsSenderFilter.None)
    {
        foreach (var sender in _senders)
        {
            sender.Send(eventName, filter);
        }
    }
}
