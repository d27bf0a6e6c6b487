/// <summary>
/// A window showing one special event. Its state reads Active once fully open. Opened after a won
/// level (its parameters say the progress changed), it pays the reward the event's reward part took
/// for that level; windows that pay their own rewards pass no parameters to it.
/// </summary>
public class UISpecialEventWindow : UIPopupWindow
{
    protected SpecialEventItem _specialEvent;

    public new UIWindowState CurrentState
    {
        get { return base.CurrentState == WindowState.Open ? UIWindowState.Active : UIWindowState.Showed; }
    }

    public virtual void OpenWindow(SpecialEventItem specialEvent, UISpecialEventParams parameters = null)
    {
        _specialEvent = specialEvent;
        OpenWindow();

        if (parameters != null && parameters.changed)
        {
            var rewardPart = specialEvent.GetPart<RewardPart>();
            rewardPart.ApplyRewardForCurrentLevel(rewardPart.LasLevelGift);
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").UpdateElements();
        }
    }
}
