/// <summary>
/// How a building transition plays its sound: once, or looping.
/// </summary>
public enum AudioWrapMode
{
    Once,
    Loop
}
