/*
 * Infinite lives tutorial. Stage 0 spotlights the hearts counter on the game window and writes the
 * stage text with the number of minutes taken from its parameters.
 */
using TMPro;

public class UIFUEInfiniteLives : UIRichFUEObject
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
                OnCloseWindow();
                break;
        }
    }

    #region Stage0

    void OnSwitchStage0()
    {
        UIGameWindow gameUI = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
        // With no game window, stage 0 returns before it sets the text as well.
        if (gameUI == null)
            return;

        TMP_Text _element = gameUI.heartsCountTextElement;
        if (_element != null)
        {
            SetUpdateAction(() =>
            {
                if (gameUI.CurrentState == UIBaseWindow.WindowState.OpenAnimation ||
                    gameUI.CurrentState == UIBaseWindow.WindowState.Opened)
                {
                    GetcurrentStage().circleMask.position = _element.transform.position;
                }
            });
        }

        InfiniteLivesFUEParams gameFUEParams = _fueWindow.FUEParams as InfiniteLivesFUEParams;

        if (gameFUEParams != null)
        {
            // Formats the current stage's localization key from the FUE table with the minutes,
            // e.g. 60 from the condition loader; the text is left unchanged when the parameters
            // are of another type.
            _fueWindow.textElement.text = LocalizationUtils.GetPluralizedFormat(GetcurrentStage().localizationTextKey,"FUE", gameFUEParams.Minutes);
        }
    }
    #endregion

    #region Stage1

    void OnCloseWindow()
    {
    }
    #endregion

}
