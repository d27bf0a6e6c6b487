namespace Match3Engine
{
    /// <summary>A toaster: it pops when a match happens next to it or it is blown up.</summary>
    public class Toaster : Chip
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
