/// <summary>
/// A source of the reminders' settings.
/// </summary>
public interface IRemindersSettings
{
}
