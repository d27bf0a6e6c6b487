/// <summary>
/// A line of the inbox window: its texts and what a click on it does.
/// </summary>
public abstract class InboxMessage
{
    public abstract string GetButtonText();
    public abstract string GetNameText();
    public abstract string GetOperationText();
    public abstract void OnItemClick();
}
