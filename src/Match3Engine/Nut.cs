namespace Match3Engine
{
    /// <summary>A nut (id 6): it does not match, it cracks when a match happens next to it or it is blown up.</summary>
    public class Nut : ObstacleChip
    {
    }
}
