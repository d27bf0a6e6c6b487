/*
 * Two-stage tutorial: stage 0 turns on the tutorial window's canvas, and an icon click moves to
 * stage 1, which sets the daily challenge tutorial step to PreWin.
 */
using UnityEngine;

public class UIFUEDCEnterMatch3 : UIRichFUEObject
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
        }
    }

    #region Stage 0

    public void OnSwitchStage0() 
    {
        _fueWindow.EnableCanvas(true);
    }
    #endregion

    #region  Stage 1
    public void OnSwitchStage1()
    {
        GameController.Instance.DailyChallenges.ChangeFUEStep(DailyChallengeSystem.FUEsStep.PreWin);
    }
    #endregion


    public void OnIconClick()
    {
        SwitchStage(1);
    }
}
