/// <summary>
/// Whether an animation moves toward its configured value, or from it back to the start value.
/// </summary>
public enum MovementType
{
    To,
    From
}
