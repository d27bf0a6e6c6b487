/// <summary>
/// Result given to popup callbacks: the callback type plus an optional extra data object.
/// </summary>
public struct PopupCallbackParameters
{
    public PopupCallbackType CallbackType { get; set; }

    public object CustomData { get; set; }
}
