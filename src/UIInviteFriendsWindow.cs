/// <summary>
/// Window whose button opens the platform's friend invite for the main scene and then closes the
/// window.
/// </summary>
public class UIInviteFriendsWindow : UIBaseWindow
{
    public void InviteFriendsButtonAction()
    {
        MonoSingleton<SocialController>.Instance.FriendsPlatform.TryOpenInviteFriends(InvitationType.MainScene);
        CloseWindow();
    }

    public void ButtonCloseAction()
    {
        CloseWindow();
    }
}
