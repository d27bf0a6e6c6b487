/// <summary>
/// Variant of the level start window.
/// </summary>
public enum WindowType
{
    Default
}
