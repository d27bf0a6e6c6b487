/// <summary>
/// Lists the two states a UI window takes here: Active and Showed.
/// </summary>
public enum UIWindowState
{
    Active,
    Showed
}
