using System;

/// <summary>
/// One reminder entry of the reminders settings.
/// </summary>
[Serializable]
public class Reminder
{
}
