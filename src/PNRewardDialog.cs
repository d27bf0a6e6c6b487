/// <summary>
/// Shows the rewards a push notification paid (its RewardsList).
/// </summary>
public class PNRewardDialog : TextDialog
{
    protected override void OnOpen(params object[] param)
    {
        var rewards = (RewardsList)param[0];
        _messageText.text = string.Format(Language.Get(_textKey, "Popups"), rewards.GetTotalCoinsValue());
    }

    public override void Close()
    {
        // The rewards were credited without a refresh of the HUD.
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").UpdateElements();
        base.Close();
    }
}
