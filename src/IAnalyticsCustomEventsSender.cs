/// <summary>
/// Builds analytics events: AddParam takes string, double or int values, and Send takes an event
/// name and a filter that defaults to None.
/// </summary>
public interface IAnalyticsCustomEventsSender
{
    void AddParam(string key, string value);
    void AddParam(string key, double value);
    void AddParam(string key, int value);
    void Send(string eventName, AnalyticsSenderFilter filter = AnalyticsSenderFilter.None);
}
