/// <summary>
/// Buffers custom event parameters and sends them to DevToDev. Each AddParam creates the parameter
/// set on first use, and Send fires the event with or without parameters unless the filter says to
/// skip DevToDev.
/// </summary>
public class DtdEventSender : IAnalyticsCustomEventsSender
{
	private DevToDev.CustomEventParams _devToDevParams;

    public void AddParam(string key, int value)
    {
        if (_devToDevParams == null)
        {
            _devToDevParams = new DevToDev.CustomEventParams();
        }
        _devToDevParams.AddParam(key, value);
    }

    public void AddParam(string key, double value)
    {
        if (_devToDevParams == null)
        {
            _devToDevParams = new DevToDev.CustomEventParams();
        }
        _devToDevParams.AddParam(key, value);
    }

    public void AddParam(string key, string value)
    {
        if (_devToDevParams == null)
        {
            _devToDevParams = new DevToDev.CustomEventParams();
        }
        _devToDevParams.AddParam(key, value);
    }

    public void Send(string eventName, AnalyticsSenderFilter filter = AnalyticsSenderFilter.None)
	{
        if (_devToDevParams != null)
        {
            if (filter != AnalyticsSenderFilter.IgnoreDevToDev)
            {
                DevToDev.Analytics.CustomEvent(eventName, _devToDevParams);
            }
            // Cleared even when the filter skips sending, so parameters never carry over to the
            // next event.
            _devToDevParams = null;
        }
        else if (filter != AnalyticsSenderFilter.IgnoreDevToDev)
        {
            DevToDev.Analytics.CustomEvent(eventName);
        }
	}
}
