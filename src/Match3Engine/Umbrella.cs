namespace Match3Engine
{
    /// <summary>
    /// An umbrella: each match of its colour next to it (any colour when it has none) or each
    /// explosion takes a level; the last one counts it for the umbrella goal (id 56).
    /// </summary>
    public class Umbrella : LayeredChip
    {
    }
}
