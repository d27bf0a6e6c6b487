using Match3Engine;
using UnityEngine;

/// <summary>The match-3 pause panel: leaving the level counts as a loss and goes back to the garden.</summary>
public class UIMatch3SettingsPanel : UIBaseWindow
{
    /// <summary>The level's task handlers may ask first (a streak in progress); it is left only when they let it go.</summary>
    public void OnButtonCloseMatch3Click()
    {
        EventManager.Instance.CallFirst<IMatch3TaskLogicHandler>(x => x.TryExitFromLevel(QuitLevel, QuitLevel));
    }

    private void QuitLevel()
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
