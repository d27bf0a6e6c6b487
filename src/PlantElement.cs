/// <summary>
/// Garden plant state: watering limits and timing from settings, plus current progress and reward
/// counters.
/// </summary>
public class PlantElement : BaseLockedObject
{
	public int lastPourTime;

	public int currentPourCount;

	public int currentSeedLevel;

	public int currentRewardCount;

	public int pourCount;

	public int pourStep;

	public int timeBetweenPour;

	public int rewardCount;

	public string questToStartId;

	public float remainingTimeForNextPour;

	public GardenRewardType rewardType;

	public PlantPourStatus currentPourState;

	public int CurrentSeedCount
	{
		get
		{
			return currentSeedLevel + 1;
		}
	}

	/// <summary>
	/// For example, pourCount 5 with currentPourCount 2 gives 3. The result goes negative if the
	/// current count exceeds the limit.
	/// </summary>
	public int PourCountRemains
	{
		get
		{
			return pourCount - currentPourCount;
		}
	}

	public enum PlantPourStatus
	{
		BetweenPour,
		NeedWater,
		GetReward
	}
}
