/// <summary>
/// Tells why the network is needed (its TypeMessage); closing it lets the caller retry.
/// </summary>
public class LostConnectionDialog : TextDialog
{
    protected override void OnOpen(params object[] param)
    {
        _messageText.text = Language.Get(_textKey + "." + param[0], "Popups");
    }
}
