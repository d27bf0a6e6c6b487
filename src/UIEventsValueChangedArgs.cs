/// <summary>
/// UI event arguments that also carry an integer new value.
/// </summary>
public class UIEventsValueChangedArgs : UIEventsArgs
{
    public int NewValue { get; set; }
}
