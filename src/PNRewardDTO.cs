/// <summary>
/// The rewards a push notification's token gives, as the game server sends them.
/// </summary>
public class PNRewardDTO
{
    public string key;
    public RewardDataOldFormat[] rewards;
}
