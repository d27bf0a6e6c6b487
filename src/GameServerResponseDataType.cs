/// <summary>
/// Kinds of response payload; Empty is zero, so the default.
/// </summary>
public enum GameServerResponseDataType
{
    Empty, JSONClass, JSONArray
}
