/// <summary>
/// Coins earned or spent, for analytics: the amount, its source and category, and the level and
/// balance at the time.
/// </summary>
public class CoinsTxnData
{
    public int amount;
    public string sourceId;
    public string category;
    public string subCategory;
    public int level;
    public int coinsBalance;
}
