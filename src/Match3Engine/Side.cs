namespace Match3Engine
{
    /// <summary>Direction from a slot to a neighbour; the upper-case names are aliases.</summary>
    public enum Side
    {
        None = -1,
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3,
        TopLeft = 4,
        TopRight = 5,
        BottomLeft = 6,
        BottomRight = 7,
        UP = Top,
        DOWN = Bottom,
        LEFT = Left,
        RIGHT = Right
    }
}
