using System;

/// <summary>
/// One reward as settings store it: its type, amount and, for roulette and shop rewards, the item id.
/// </summary>
[Serializable]
public class RewardData
{
    public RewardType type;
    public int amount;
    public string itemId;
}
