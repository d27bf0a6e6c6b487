
/// <summary>
/// A dialog whose InviteFriends action starts an invite-friends share with login and empty extra
/// text.
/// </summary>
public class InviteFriendsDialog : BaseDialog
{
    public InviteFriendsDialog()
    {
    }

    public void InviteFriends()
    {
        MonoSingleton<SocialController>.Instance.ShareWithLogin(SocialShareType.InviteFriends, string.Empty);
    }
}
