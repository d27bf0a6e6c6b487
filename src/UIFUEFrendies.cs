/*
 * Frendies tutorial in three stages. Stage 0 spotlights the game window's frendies counter. Stage
 * 1 makes sure the player is logged in to the friends platform and opens the frendies popup. Stage
 * 2 is entered once that popup flow is over or the login fails.
 */
using System;
using Assets.Scripts.Core;

public class UIFUEFrendies : UIRichFUEObject
{
    public override void SwitchStage(int stageIndex)
    {
        base.SwitchStage(stageIndex);

        switch (stageIndex)
        {
            case 0:
                OnSwitchStage0();
                break;
            case 1:
                OnSwitchStage1();
                break;
            case 2:
                OnSwitchStage2();
                break;
        }
    }

    public override void OnWindowClose()
    {
        base.OnWindowClose();
        // Unsubscribes the login handler so a later login event cannot drive this closed tutorial.
        SocialController.Instance.FriendsPlatform.OnFbLogin -= WaitForClosingRewardPopUp;
    }

    void OnSwitchStage0()
    {
        UIGameWindow window = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
        if (window != null)
        {
            SetUpdateAction(() =>
            {
                GetcurrentStage().circleMask.position = window.frendiesCounterTextElement.transform.position;
            });
        }
    }

    void OnSwitchStage1()
    {
        BreakUpdateAction();

        if (!SocialController.Instance.FriendsPlatform.IsLoggedIn())
        {
            // Subscribing before TryLoginToFB lets the handler catch the result whenever it
            // arrives.
            SocialController.Instance.FriendsPlatform.OnFbLogin += WaitForClosingRewardPopUp;
            SocialController.Instance.FriendsPlatform.TryLoginToFB();
        }
        else
        {
            ShowFrendiesPopUp();
        }
    }

    void OnSwitchStage2()
    {
    }

    void WaitForClosingRewardPopUp(bool status)
    {
        if (status)
        {
            if (!StorageController.Instance.Progress.FbRewardReceived)
            {
                ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("RewardReceivedDialog");
                // SetUpdateAction calls this action at once, and ShowFrendiesPopUp then replaces
                // it with its own check, so the popup opens right after the reward dialog. If the
                // reward was already received, a successful login does nothing here.
                SetUpdateAction(() =>
                {
                    ShowFrendiesPopUp();
                });
            }
        }
        else
        {
            SwitchStage(2);
        }
    }

    void ShowFrendiesPopUp()
    {
        UIGameWindow window = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
        window.OnFrendiesButtonClick();
        // The check runs immediately and then every frame; stage 2 starts on the first check that
        // finds no child window open.
        SetUpdateAction(() =>
        {
            if (!window.IsAnyChildWindowOpened())
            {
                SwitchStage(2);
            }
        });
    }
}
