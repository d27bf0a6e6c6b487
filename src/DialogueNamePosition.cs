/// <summary>
/// Which side of the dialogue window shows the speaker's name; the value indexes the window's name
/// elements.
/// </summary>
public enum DialogueNamePosition
{
    Left,
    Right
}
