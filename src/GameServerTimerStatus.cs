/// <summary>
/// Timer reliability states; NotConnected is zero, so the default.
/// </summary>
public enum GameServerTimerStatus
{
    NotConnected, Reliable, NotReliable
}
