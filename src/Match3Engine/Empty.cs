namespace Match3Engine
{
    /// <summary>A placeholder chip that holds a slot: it neither matches nor falls.</summary>
    public class Empty : Chip
    {
        protected override bool DoMatch()
        {
            return false;
        }

        protected override bool DoExplode()
        {
            return false;
        }
    }
}
