namespace Match3Engine
{
    /// <summary>A candle: it goes out when a match happens next to it or it is blown up.</summary>
    public class Candle : ObstacleChip
    {
    }
}
