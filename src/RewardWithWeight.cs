/// <summary>
/// Pairs a reward with its integer weight.
/// </summary>
public class RewardWithWeight
{
    public BaseReward reward;
    public int weight;
}
