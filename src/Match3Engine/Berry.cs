namespace Match3Engine
{
    /// <summary>A plain coloured chip (ids 0-5 and 10): it matches with its own colour.</summary>
    public class Berry : Chip
    {
    }
}
