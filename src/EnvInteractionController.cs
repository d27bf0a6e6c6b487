/// <summary>
/// Game unit for the player's interactions with the garden's environment. Nothing in the
/// environment reacts to game events, so each handler has no work.
/// </summary>
public class EnvInteractionController : IGameUnit
{
    public void OnGameStart()
    {
    }

    public void OnGameReset()
    {
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }
}
