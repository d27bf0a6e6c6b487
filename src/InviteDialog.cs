
/// <summary>
/// A dialog whose Invite action opens the friends-platform invite as a between-levels reminder and
/// then closes itself.
/// </summary>
public class InviteDialog : BaseDialog
{
    public InviteDialog()
    {
    }

    public void Invite()
    {
        MonoSingleton<SocialController>.Instance.FriendsPlatform.TryOpenInviteFriends(InvitationType.ReminderBetweenLevels);
        Close();
    }
}
