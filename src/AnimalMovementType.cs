/// <summary>
/// Movement patterns for animals: none, linear, sinusoidal or spiral.
/// </summary>
public enum AnimalMovementType
{
    None,
    Linear,
    Sinusoidal,
    Spiral
}
