/// <summary>
/// Where a free roulette spin came from; RouletteBlock stores it as an int.
/// </summary>
public enum RewardSourceType
{
    Default,
    Purchase,
    Tournament
}
