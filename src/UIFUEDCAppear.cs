/// <summary>
/// Two-stage tutorial that spotlights the challenges notification on the game window. Stage 0
/// caches the element and keeps the circle on it each frame; stage 1 advances the daily challenge
/// tutorial step, clicks the element to open the progress popup, and stops tracking.
/// </summary>
public class UIFUEDCAppear : UIRichFUEObject
{
    public UnityEngine.Transform circleMask;
    UIGameWindow gameUI;
    UIChallengeNotificationElement _chNotificationElement;

    public override void SwitchStage(int stageIndex)
    {
        // The base call stores the index and arms any stage timer before the stage-specific work
        // runs.
        base.SwitchStage(stageIndex);

        switch (stageIndex)
        {
            case 0:
                OnSwitchStage0();
                break;
            case 1:
                OnSwitchStage1();
                break;
        }
    }


    #region Stage 0 - Show target icon and  circle

    public void OnSwitchStage0()
    {
        gameUI = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
        if (gameUI == null)
            return;

        _chNotificationElement = gameUI.notificationsPanel.challengesNotificationElement;

        // Tracking starts only when the element exists; otherwise stage 0 leaves the circle where
        // it is.
        if (_chNotificationElement != null)
        {
            SetUpdateAction(FUEUpdate);
        }
    }

    #endregion

    #region Stage 1 - Open  CHallenge - go to the next

    public void OnSwitchStage1()
    {
        GameController.Instance.DailyChallenges.ChangeFUEStep(DailyChallengeSystem.FUEsStep.OpenedDCWindow);
        if (_chNotificationElement != null)
        {
            _chNotificationElement.OnButtonClick();
        }
        BreakUpdateAction();
    }

    #endregion

    public void FUEUpdate()
    {
        // The circle follows the element only while the game window is opening or open, and stays
        // put in any other state.
        if (gameUI.CurrentState == UIBaseWindow.WindowState.OpenAnimation ||
            gameUI.CurrentState == UIBaseWindow.WindowState.Opened)
        {
            circleMask.position = _chNotificationElement.transform.position;
        }
    }

    public void OnIconClick()
    {
        SwitchStage(1);
    }
}
