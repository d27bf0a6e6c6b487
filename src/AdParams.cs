/// <summary>
/// Analytics payload for one ad attempt. GetTargetString returns "lives" for the LostOneLife and
/// NoLives locations and "coins" for every other location.
/// </summary>
public class AdParams
{
	public AdLocation location;

	public bool success;

	public BaseReward reward;

	public bool isDepositor;

	public int livesBalance;

	public int coinsBalance;

	public SourceParameters sourceParams;

	public int providerType;

	public string GetTargetString()
	{
		switch (location)
		{
			case AdLocation.LostOneLife:
			case AdLocation.NoLives:
				return "lives";
			default:
				return "coins";
		}
	}
}
