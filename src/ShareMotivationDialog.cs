/// <summary>
/// Asks to share a won level; its close runs the caller's callback.
/// </summary>
public class ShareMotivationDialog : TextDialog
{
    public void OnShareButtonClick()
    {
        SocialController.Instance.ShareNative(SocialShareType.LevelCompleted);
        Close();
    }
}
