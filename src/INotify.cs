/// <summary>
/// Event handler that also receives UIEventsArgs.
/// </summary>
public interface INotify : IEventHandler
{
    void ReceiveUIEvents(UIEventsArgs args);
}
