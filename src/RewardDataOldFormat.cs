using System;

/// <summary>
/// A reward as older settings store it, with the type written by name.
/// </summary>
[Serializable]
public class RewardDataOldFormat
{
    public string type;
    public int amount;
    public string itemId;

    public RewardData ToNewFormat()
    {
        return new RewardData { type = (RewardType)Enum.Parse(typeof(RewardType), type, true), amount = amount, itemId = itemId };
    }
}
