namespace Match3Engine
{
    /// <summary>A toaster: it pops when a match happens next to it or it is blown up.</summary>
    public class Toaster : ObstacleChip
    {
    }
}
