/// <summary>
/// Processes a data value of any type through a given sender.
/// </summary>
public interface IAnalyticsEventProcessor
{
    void ProcessEvent<T>(IAnalyticsCustomEventsSender sender, T data);
}
