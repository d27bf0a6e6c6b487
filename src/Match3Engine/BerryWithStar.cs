namespace Match3Engine
{
    /// <summary>A berry carrying a star; it counts for the star goals (ids 40-46).</summary>
    public class BerryWithStar : Chip
    {
    }
}
