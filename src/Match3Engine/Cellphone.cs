namespace Match3Engine
{
    /// <summary>
    /// A cellphone: each match of its colour next to it (any colour when it has none) or each
    /// explosion takes a level; the last one counts it for the cellphone goal (id 57).
    /// </summary>
    public class Cellphone : LayeredChip
    {
    }
}
