/// <summary>
/// Serializable roulette configuration: id, asset, info, gift spin count and sector sets, plus
/// per-sector rewards, weight and index.
/// </summary>
[System.Serializable]
public class RouletteSettings
{
    public string id;
    public string asset;
    public string info;
    public int giftSpins;
    public RouletteSectorsSet[] sectorsSets;
}

[System.Serializable]
public class RouletteSectorData
{
    public System.Collections.Generic.List<RewardData> rewardsData;
    public int weight;
    public int index;
}
