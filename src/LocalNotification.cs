/// <summary>
/// A notification shown by the device at a unix time, tagged by what it reminds of, on a channel.
/// </summary>
public class LocalNotification
{
    public LocalNotification(string title, string text, int fireTime, string tag)
    {
        Title = title;
        Text = text;
        FireTime = fireTime;
        Tag = tag;
    }

    public string Title { get; private set; }
    public string Text { get; private set; }
    public int FireTime { get; private set; }
    public string Tag { get; private set; }
    public string ChannelId { get; private set; }
    public string ChannelName { get; private set; }

    public void SetChannel(string channelId, string channelName)
    {
        ChannelId = channelId;
        ChannelName = channelName;
    }
}
