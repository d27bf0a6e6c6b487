/// <summary>
/// Chest tiers: bronze, silver and gold.
/// </summary>
public enum ChestType
{
    Bronze,
    Silver,
    Gold
}
