/// <summary>
/// Streak popup that hides the game UI's top elements while open and shows them again on close;
/// after base Init it passes the streak reward list to every reward element, skipping them when the
/// list is null.
/// </summary>
public class UIStreakCongratulationsPopup : UIStreakPopup
{
    [UnityEngine.SerializeField] private UIBaseRouletteRewardElement[] _elements;

    public override void OpenWindow()
    {
        base.OpenWindow();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideTopElements();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowTopElements();
    }

    public override void Init(SpecialEventItem specialEvent)
    {
        base.Init(specialEvent);
        var rewardList = _streakEventPart.GetRewardList();
        if (rewardList != null)
        {
            foreach (var element in _elements)
            {
                element.SetData(rewardList);
            }
        }
    }
}
