/// <summary>
/// Carries the special event item to the FUE dialog.
/// </summary>
public class EventFueParams : FUEParams
{
    public SpecialEventItem EventItem { get; set; }
}
