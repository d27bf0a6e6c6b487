/*
 * Tracks how many ads were viewed at one ad location within a time window that starts at
 * DayStartTime. AddView counts a view, and IsExpired and GetTimeLeft share the same window length.
 */
using GameDevWare.Serialization;

[TypeSerializer(typeof(AdsHistoryItemSerializer))]
public class AdsHistoryItem
{
    public AdsHistoryItem() { }

    public AdsHistoryItem(AdLocation location, int dayStartTime, int dayViews)
    {
        Location = location;
        DayStartTime = dayStartTime;
        DayViews = dayViews;
    }

    [ExtendedDataMember("l", typeof(int), DataMemberSerializationOptions.ZeroValue)]
    public AdLocation Location
    {
        get;
        private set;
    }

    [ExtendedDataMember("dst", null, DataMemberSerializationOptions.ZeroValue)]
    public int DayStartTime
    {
        get;
        private set;
    }

    [ExtendedDataMember("dv", null, DataMemberSerializationOptions.ZeroValue)]
    public int DayViews
    {
        get;
        private set;
    }

    public void AddView()
    {
        DayViews++;
    }

    /// <summary>
    /// A non-positive minutes value means a full day of 86400. For example, DayStartTime 1000 with
    /// minutes 30 is expired once the current time is past 2800.
    /// </summary>
    public bool IsExpired(int minutes)
    {
        return DateTimeUtils.GetCurrentTime() > DayStartTime + (minutes <= 0 ? 86400 : minutes * 60);
    }

    public int GetTimeLeft(int minutes)
    {
        return DayStartTime + (minutes <= 0 ? 86400 : minutes * 60) - DateTimeUtils.GetCurrentTime();
    }
}
