/*
 * Reminder for the follow-us prompt. It never fires once the player has clicked follow-us;
 * otherwise the base level-gap and attempt checks decide, using saved counters. UpdateReminder
 * records the current level, bumps the attempt count and saves, and clicking the icon opens the
 * follow-us dialog.
 */
using System;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = System.Object;
using Debug = UnityEngine.Debug;


public class FollowUsReminder : ReminderEventItem
{
    #region ReminderEventItem implement

    public override bool CheckForReminder()
    {
        var storage = MonoSingleton<StorageController>.Instance;
        if (storage.Progress.EverClickFollowUs)
        { 
            return false;
        }
        var attemtsCount = storage.Progress.FollowUsAttempts;
        var lastLevel = storage.Progress.LastLevelWithFollowUs;
        return CheckForReminder(ref attemtsCount, ref lastLevel);
    }

    public override void UpdateReminder()
    {
        var storage = MonoSingleton<StorageController>.Instance;
        storage.Progress.FollowUsAttempts++;
        storage.Progress.LastLevelWithFollowUs = storage.Progress.Match3Level;
        storage.SaveAll();
    }

    public override void OnIconClick()
    {
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("FollowUsDialog");
    }
    
    #endregion
}
