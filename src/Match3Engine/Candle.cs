namespace Match3Engine
{
    /// <summary>A candle: it goes out when a match happens next to it or it is blown up.</summary>
    public class Candle : Chip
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
