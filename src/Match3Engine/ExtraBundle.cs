/*
 * Goods subtype that holds counts of extra moves, added time and each booster kind.
 * OutOfMovesDialog fills it from a fail deal and passes it to ApplyGoods.
 */
namespace Match3Engine
{
    public class ExtraBundle : Goods
    {
       public int MovesCount;
       public float TimeAdd;
       public int BombsCount;
       public int DynamiteCount;
       public int WarheadsCount;
       public int MegaBombCount;
       public int DepthBombCount;
       public int LightningCount;
       public int HammerCount;
       public int SwapCount;


    }
}
