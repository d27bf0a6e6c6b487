/// <summary>
/// Three animation choices for a line event character: stay, left or right.
/// </summary>
public enum LineEventCharacterAnimationType
{
    Stay,
    Left,
    Right
}
