/// <summary>
/// Pairs a user count with the reward list granted for it; both values are fixed at construction.
/// </summary>
public class InvitationRewardList
{
	public InvitationRewardList(int users, RewardsList rewardsList)
	{
		Users = users;
		RewardsList = rewardsList;
	}

	public int Users { get; private set; }
	public RewardsList RewardsList { get; private set; }
}
