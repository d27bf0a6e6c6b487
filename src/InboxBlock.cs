/// <summary>
/// Inbox blocks; none is last, so the default is requestsBlock.
/// </summary>
public enum InboxBlock
{
    requestsBlock,
    lostConnectionBlock,
    noFriendsBlock,
    noFBConectBlock,
    none
}
