/*
 * Second frendies tutorial. Its stage 2 waits until the friends platform allows a window check and
 * no non-tutorial child window is open, then moves on to stage 3.
 */
using Assets.Scripts.Core;

public class UIFUEFrendiesPart2 : UIRichFUEObject
{
    public override void SwitchStage(int stageIndex)
    {
        base.SwitchStage(stageIndex);

        switch (stageIndex)
        {
            case 1:
                OnSwitchStage1();
                break;
            case 2:
                OnSwitchStage2();
                break;
            case 3:
                OnSwitchStage3();
                break;
        }
    }

    void OnSwitchStage1()
    {
    }

    void OnSwitchStage2()
    {
        UIGameWindow window = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
        SetUpdateAction(() =>
        {
            if (!window.IsAnyChildWindowOpenedWithoutFUE() &&
                SocialController.Instance.FriendsPlatform.canFrendiesFueCheckWindows)
            {
                // Clearing the flag consumes it, so each time the flag is set causes one advance.
                SocialController.Instance.FriendsPlatform.canFrendiesFueCheckWindows = false;
                SwitchStage(3);
            }
        });
    }

    void OnSwitchStage3()
    {
    }
}
