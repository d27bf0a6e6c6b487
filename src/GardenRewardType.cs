/// <summary>
/// Four garden reward kinds; Coins is zero, so the default.
/// </summary>
public enum GardenRewardType
{
    Coins,
    Watermelon,
    Pumpkin,
    FruitTree
}
