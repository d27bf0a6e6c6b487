namespace Match3Engine
{
    /// <summary>Something bought to go on with a level (moves, boosters, lizards sent back); see LevelLogic.ApplyGoods.</summary>
    public abstract class Goods
    {
    }
}
