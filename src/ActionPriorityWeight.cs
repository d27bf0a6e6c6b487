/// <summary>
/// Weight of an action for the dialogue bubble: a higher one replaces a lower one.
/// </summary>
public enum ActionPriorityWeight
{
    Default = 0,
    SpecialIdle = 1
}
