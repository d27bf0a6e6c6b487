/// <summary>
/// A popup's result for its caller: none, accepted or denied.
/// </summary>
public enum PopupCallbackType
{
    None,
    Accepted,
    Denied
}
