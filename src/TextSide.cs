/// <summary>
/// The four sides a piece of text can be placed on.
/// </summary>
public enum TextSide
{
    Left,
    Right,
    Top,
    Bottom
}
