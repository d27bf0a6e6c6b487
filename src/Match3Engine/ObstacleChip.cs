namespace Match3Engine
{
    /// <summary>
    /// A chip that never matches: a match next to it hits it, and an explosion hits it as a match
    /// of no colour does; a plain hit crushes it.
    /// </summary>
    public abstract class ObstacleChip : Chip
    {
        protected override bool DoMatch()
        {
            return false;
        }

        protected override bool DoMatchNear(int nearId)
        {
            return Crush();
        }

        protected override bool DoExplode()
        {
            return DoMatchNear(-1);
        }
    }
}
