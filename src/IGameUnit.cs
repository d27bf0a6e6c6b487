/// <summary>
/// Game unit hooks for start, reset, level change and game events.
/// </summary>
public interface IGameUnit
{
    void OnGameStart();
    void OnGameReset();
    void OnLevelChanged(string levelName);
    void OnGameEvent(GameEventArgs args);
}
