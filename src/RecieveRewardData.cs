/// <summary>
/// How a reward is received: its source, whether the UI refresh and the save are left to the
/// caller, and the analytics source id.
/// </summary>
public struct RecieveRewardData
{
    public RewardSourceType type;
    public bool dontRefreshUI;
    public bool ignoreSave;
    public string sourceTypeId;
}
