/// <summary>
/// Receives the deep link string of an invite.
/// </summary>
public interface IDeepLinkingEventHandler
{
    void OnInviteReceived(string deepLink);
}
