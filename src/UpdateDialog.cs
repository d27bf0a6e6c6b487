/// <summary>
/// Asks for an update of the game: its update button opens the store page.
/// </summary>
public class UpdateDialog : TextDialog
{
    public void OnUpdateButtonClick()
    {
        AppUtils.OpenLinkInNewTab(Constants.LINK_RATE_US_GOOGLE_PLAY);
    }
}
