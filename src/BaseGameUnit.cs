/// <summary>
/// No-op IGameUnit base; subclasses override just the virtual hooks they need.
/// </summary>
public class BaseGameUnit : IGameUnit
{
    public virtual void OnGameReset(){}
    public virtual void OnGameStart(){}
    public virtual void OnLevelChanged (string levelName){}

    public void OnGameEvent(GameEventArgs args){}
}
