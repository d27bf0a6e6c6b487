// Stand-in for the ironSource ads SDK (not the real SDK): the placement of a rewarded video and its reward.
public class IronSourcePlacement
{
    private readonly string _placementName;
    private readonly string _rewardName;
    private readonly int _rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        _placementName = placementName;
        _rewardName = rewardName;
        _rewardAmount = rewardAmount;
    }

    public string getPlacementName() { return _placementName; }
    public string getRewardName() { return _rewardName; }
    public int getRewardAmount() { return _rewardAmount; }
}
