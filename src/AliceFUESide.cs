/// <summary>
/// Values None, Left and Right for the AliceFUE side.
/// </summary>
public enum AliceFUESide
{
    None,
    Left,
    Right
}
