/*
 * Daily bonus tutorial whose stage handlers do nothing; its work is reporting each stage switch to
 * analytics.
 */
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

public class UIFUEDailyBonus : UIRichFUEObject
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

        // This also runs for an index past the last stage, after the base has closed the window,
        // so that final switch is reported as well.
        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TutorialSteps.OnCustomEvent("daily_bonus", stageIndex);
        }
    }

    private void OnSwitchStage1()
    {
    }

    private void OnSwitchStage2()
    {
    }

    private void OnSwitchStage3()
    {
    }
}
