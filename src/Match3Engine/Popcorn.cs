namespace Match3Engine
{
    /// <summary>A popcorn piece thrown out by a popcorn bag; it does not match and pops when hit next to it.</summary>
    public class Popcorn : ObstacleChip
    {
    }
}
