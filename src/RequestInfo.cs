using Assets.Scripts.Network.DTOs;

/// <summary>
/// Lives a friend sent (gift) or asked for (request), with how many messages they sent.
/// </summary>
public class RequestInfo
{
    public enum RequestType
    {
        Gift,
        Request
    }

    public readonly ConnectFriendResponse.FriendInfo friendInfo;
    public readonly int count;

    public RequestInfo(ConnectFriendResponse.FriendInfo friendInfo, RequestType type, int count)
    {
        this.friendInfo = friendInfo;
        Type = type;
        this.count = count;
    }

    public RequestType Type { get; private set; }
}
