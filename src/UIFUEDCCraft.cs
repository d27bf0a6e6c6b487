/*
 * Tutorial that spotlights a chosen booster button in the match-3 level dialog and then presses
 * it. Stage 0 blocks escape from that dialog and makes the current stage's circle follow the
 * booster; stage 1 lifts the block and triggers the booster click.
 */
using Match3Engine;
using UnityEngine;

public class UIFUEDCCraft : UIRichFUEObject
{
    public BoosterType boosterType;
    Match3LevelDialog _match3TaskWindow;
    UIBoosterElement _boosterElement;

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
                OnCloseWindow();
                break;
        }
    }

    #region Stage 0

    void OnSwitchStage0()
    {
        _match3TaskWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<Match3LevelDialog>("Match3LevelDialog");

        _match3TaskWindow.SetPreventWindowEscape(true);

        _boosterElement = _match3TaskWindow.GetBoosterElement(boosterType);

        if (_boosterElement != null)
        {
            // This action is not cleared on stage 1, so it keeps moving the circle of whichever
            // stage is current.
            SetUpdateAction(()=>{
                GetcurrentStage().circleMask.position = _boosterElement.transform.position;
            });
        }
    }

    #endregion

    #region Stage 1

    void OnSwitchStage1()
    {
        _match3TaskWindow.SetPreventWindowEscape(false);
        _match3TaskWindow.OnBoosterButtonClick(boosterType,true);
    }

    #endregion

    #region Stage 2

    /// <summary>
    /// Stage 2 adds nothing beyond the base stage switch.
    /// </summary>
    void OnCloseWindow()
    {
    }
    #endregion

}
