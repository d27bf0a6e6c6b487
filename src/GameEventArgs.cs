/// <summary>
/// Carries the type of a game event, which OnGameEvent switches on.
/// </summary>
public class GameEventArgs
{
    public GameEventType eventType;
}
