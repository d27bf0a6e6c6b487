/// <summary>
/// Timer status and int value; the default is NotConnected with 0.
/// </summary>
public struct GameServerTimerResult
{
    public GameServerTimerStatus status;
    public int value;
}
