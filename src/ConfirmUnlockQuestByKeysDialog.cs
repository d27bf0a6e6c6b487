/// <summary>
/// Asks before a quest that friend points could pay for is bought with keys; answers Accepted or
/// Denied.
/// </summary>
public class ConfirmUnlockQuestByKeysDialog : BaseDialog
{
    /// <summary>
    /// The answer is given once; the close that follows does not call back again.
    /// </summary>
    public override void CloseWindow(PopupCallbackParameters popupCallbackParameters)
    {
        var onClose = OnClose;
        OnClose = null;
        if (onClose != null)
        {
            onClose(popupCallbackParameters);
        }

        Close();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnDeclineButtonClick();
    }
}
