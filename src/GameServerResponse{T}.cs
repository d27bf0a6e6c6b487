/// <summary>
/// A game server reply whose payload is read into T.
/// </summary>
public class GameServerResponse<T> : GameServerResponse
{
    public T value;
}
