namespace Match3Engine
{
    /// <summary>A cell position on a Grid.</summary>
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
