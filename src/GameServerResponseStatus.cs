/// <summary>
/// WWWError is zero, so an unset status reads as WWWError, not Ok.
/// </summary>
public enum GameServerResponseStatus
{
    WWWError, GameError, Ok, ParseError
}
