/// <summary>
/// Coins a mail gives.
/// </summary>
public class CoinsMailReward : MailRewardBase
{
    public override BaseReward ConvertToStandartReward()
    {
        return new CoinsReward(Amount);
    }
}
