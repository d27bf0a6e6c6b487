using Match3Engine;
using UnityEngine;

/// <summary>The match-3 pause panel: leaving the level counts as a loss and goes back to the garden.</summary>
public class UIMatch3SettingsPanel : UIBaseWindow
{
    public void OnButtonCloseMatch3Click()
    {
        if (SessionAssistant.logic)
            SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
        SessionAssistant.Instance.EndSession();
        LevelLoadController.Instance.OnLevelEnd(false);
        GameController.Instance.CurrentMatch3Getter.LoseMatch3Level("window settings");
        HideWindowImmediately();
        SceneLoader.Instance.LoadGardenScene();
    }
}
