/// <summary>
/// Priority of an idle stage; IdleSelector keeps the highest.
/// </summary>
public enum ActionPriority
{
    Low,
    Default,
    High
}
