namespace Match3Engine
{
    /// <summary>
    /// Goods that send Count escaped lizards back down the board.
    /// </summary>
    public class ReturnLizards : Goods
    {
        public int Count;
    }
}
