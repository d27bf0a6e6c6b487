/// <summary>
/// Priorities from -2 to 2; Normal is zero, so the default.
/// </summary>
public enum GameEventsPriority
{
    Lowest = -2, Lower = -1, Normal = 0, High = 1, Highest = 2
}
