using UnityEngine;

/// <summary>
/// Sends custom events to the BackOffice analytics; with logging on, each event is also logged.
/// </summary>
public class BoEventSender : IAnalyticsCustomEventsSender
{
    private readonly bool _logEnabled;
    private BackOfficeSDK.CustomParams _params;

    public BoEventSender(bool logEnabled)
    {
        _logEnabled = logEnabled;
    }

    public void AddParam(string key, string value)
    {
        GetParams().AddParam(key, value);
    }

    public void AddParam(string key, double value)
    {
        GetParams().AddParam(key, value);
    }

    public void AddParam(string key, int value)
    {
        GetParams().AddParam(key, (long)value);
    }

    /// <summary>
    /// The parameters added so far go with this event and are cleared even when it is filtered out.
    /// </summary>
    public void Send(string eventName, AnalyticsSenderFilter filter = AnalyticsSenderFilter.None)
    {
        var customParams = _params;
        _params = null;
        if ((filter & AnalyticsSenderFilter.IgnoreBackOffice) != 0)
        {
            return;
        }
        if (_logEnabled)
        {
            Debug.Log("[BackOffice] " + eventName + (customParams != null ? " " + customParams : string.Empty));
        }
        BackOfficeSDK.BackOffice.CustomEvent(eventName, customParams);
    }

    private BackOfficeSDK.CustomParams GetParams()
    {
        if (_params == null)
        {
            _params = new BackOfficeSDK.CustomParams();
        }
        return _params;
    }
}
