/*
 * Reminder that prompts the player to sign in with Facebook. It stays silent once the player is
 * logged in or when running on WebGL. Otherwise the base level and attempt rules decide, using
 * counters saved in player progress. Clicking its icon opens the sign-in dialog.
 */
using System;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = System.Object;

public class FacebookSignInReminder: ReminderEventItem
{
    #region ReminderEventItem implement

    public override bool CheckForReminder()
    {
        if (MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
            return false;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
            return false;
        var settings = ResourceManager.GetGameSettings();
        var storageController = MonoSingleton<StorageController>.Instance;
        var attemtsCount = storageController.Progress.FacebookReminderAttemtsCount;
        var lastLevel = storageController.Progress.LastLevelWithFacebookReminder;
        // The base call changes only these local copies; the stored counters are updated in
        // UpdateReminder.
        return CheckForReminder(ref attemtsCount, ref lastLevel);
    }

    public override void UpdateReminder()
    {
        var storageController = MonoSingleton<StorageController>.Instance;
        storageController.Progress.LastLevelWithFacebookReminder = MonoSingleton<StorageController>.Instance.Progress.Match3Level;
        storageController.Progress.FacebookReminderAttemtsCount++;
        storageController.SaveAll();
    }

    public override void OnIconClick()
    {
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("FacebookSignInDialog");
    }
    
    #endregion
}
