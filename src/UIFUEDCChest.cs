/*
 * Tutorial that spotlights the game window's magic box button and then marks the chest step done.
 * Stage 0 starts a per-frame update that keeps the circle on the button while the game window is
 * opening or open. Stage 1 and CloseFUE both set the ClosedChestPopUp step, and CloseFUE also
 * closes the tutorial window.
 */
using UnityEngine;

public class UIFUEDCChest : UIRichFUEObject
{
    public UnityEngine.Transform circleMask;
    UIGameWindow gameUI;

    public override void OnOpen(GameFUEDialog fueWindow)
    {
        base.OnOpen(fueWindow);
        gameUI = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
    }

    public override void  SwitchStage(int stageIndex)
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
        }
    }

 
    #region Stage 0
    public void OnSwitchStage0()
    {
        // Refreshes the reference taken in OnOpen before tracking starts.
        gameUI = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
        SetUpdateAction(FUEUpdate);
    }
    #endregion

    #region Stage 1
    public void OnSwitchStage1()
    {
        GameController.Instance.DailyChallenges.ChangeFUEStep(DailyChallengeSystem.FUEsStep.ClosedChestPopUp);
        // After this the circle no longer follows the button.
        BreakUpdateAction();
    }

    #endregion

    public void FUEUpdate()
    {
        // A missing button skips the frame instead of failing, and tracking resumes once the
        // button appears.
        if (gameUI.MagicBoxButton != null)
        {
            if (gameUI.CurrentState == UIBaseWindow.WindowState.OpenAnimation ||
                gameUI.CurrentState == UIBaseWindow.WindowState.Opened)
            {
                circleMask.position = gameUI.MagicBoxButton.transform.position;
            }
        }
    }

    public void OnIconClick()
    {
        SwitchStage(1);
    }

    public void CloseFUE(){
        _fueWindow.Close();
        GameController.Instance.DailyChallenges.ChangeFUEStep(DailyChallengeSystem.FUEsStep.ClosedChestPopUp);
    }
}
