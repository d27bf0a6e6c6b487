/// <summary>
/// Event payload carrying only a UIEventType, sent to active windows.
/// </summary>
public class UIEventsArgs
{
	public UIEventType eventType;
}
