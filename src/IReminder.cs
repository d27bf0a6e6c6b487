/// <summary>
/// Reminder with a key and a check for whether to display.
/// </summary>
public interface IReminder
{
    string GetKey();
    bool ShouldDisplay();
}
