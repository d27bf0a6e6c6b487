/// <summary>
/// Tells why the network is needed (its TypeMessage); closing it lets the caller retry.
/// </summary>
public class LostConnectionDialog : TextDialog
{
    protected override void OnOpen(params object[] param)
    {
        // The start's request passes its TypeMessage in an array.
        object type = param[0] is TypeMessage[] types ? types[0] : param[0];
        _messageText.text = Language.Get(_textKey + "." + type, "Popups");
    }
}
