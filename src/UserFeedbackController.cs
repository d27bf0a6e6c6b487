/*
 * Decides whether to queue the level feedback dialog, using saved feedback state, a cooldown and
 * settings-driven selection, and returns true when it is queued.
 */
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class UserFeedbackController : IGameUnit
{
    public UserFeedbackController()
    {
    }

    public bool TryDisplayLevelFeedbackWindow()
    {
        if (!MonoSingleton<StorageController>.HasInstance || MonoSingleton<StorageController>.Instance.SavesData == null)
        {
            return false;
        }

        UsersFeedbackSettings userSettings = ResourceManager.GetUserFeedbackSettings();
        UserFeedbackBlock block = MonoSingleton<StorageController>.Instance.SavesData.UF;
        // Cooldown: with a last feedback time of 1000 and MinDelayInSeconds 3600, nothing is shown
        // before time 4600.
        if (DateTimeUtils.GetCurrentTime() < block.lastLevelFeedbackTime + userSettings.MinDelayInSeconds)
        {
            return false;
        }

        // The seed is replaced and stored in the saved block before ShouldDisplay runs, whether or
        // not the dialog is then shown.
        block.levelSeed = userSettings.GetRandomSeed(block.levelSeed);

        int level = MonoSingleton<StorageController>.Instance.Progress.Match3Level;
        if (!userSettings.ShouldDisplay(level, block.levelSeed))
        {
            return false;
        }

        // The cooldown starts only when the dialog's callback runs, not when it is queued.
        ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("LevelFeedbackDialog", res =>
        {
            block.lastLevelFeedbackTime = DateTimeUtils.GetCurrentTime();
        }, level);
        return true;
    }

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }
}
