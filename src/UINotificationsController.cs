/*
 * Keeps UI notification badges in step with notifier state. Notifiers load by Key in Init, and
 * their viewed flags are stored in saved data. UpdateNotifier activates a badge with the
 * notifier's value when it is available. A key with no notifier of its own acts as a parent and
 * lights up with 0 when any notifier naming it as ParentKey is available. Viewing clears badges,
 * and notifiers that ask for it are reset to unviewed whenever the garden scene loads.
 */
using System.Collections.Generic;
using System.Linq;

public class UINotificationsController : IGameUnit
{
    /// <summary>
    /// Null until Init, and every method other than the empty ones dereferences it.
    /// </summary>
    private Dictionary<string, Notifier> _notifiers;
    private UIEventsArgs _cachedEventArgs = new UIEventsArgs
    {
        eventType = UIEventType.UINotificationsUpdated
    };

    public UINotificationsController()
    {
    }

    public void Init()
    {
        var notificationLoader = new UINotificationLoader();
        // ToDictionary throws when two loaded notifiers share a Key.
        _notifiers = notificationLoader.LoadUINotifications().ToDictionary(x => x.Key);
        NotifyWindows();
    }

    public void UpdateNotifier(UINotification uiNotification)
    {
        if (_notifiers.TryGetValue(uiNotification.Key, out var item))
        {
            if (item.IsAvailable(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData))
            {
                // Active with the notifier's own value only while it is available in saved data.
                uiNotification.Activate(true, item.Value);
                return;
            }
        }
        else
        {
            // A parent lights up when at least one child naming this key as ParentKey is
            // available. It shows 0 rather than a child's value.
            if (_notifiers.Values.Where(x=> x.ParentKey == uiNotification.Key).Any(x=> x.IsAvailable(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData)))
            {
                uiNotification.Activate(true, 0);
                return;
            }
        }
        
        // Reached when the notifier is unavailable or no child is available: the badge is
        // deactivated with 1.
        uiNotification.Activate(false, 1);
    }

    public void ViewNotifier(UINotification uiNotification)
    {
        if (_notifiers.TryGetValue(uiNotification.Key, out var item))
        {
            // Only known keys are marked viewed, but windows are notified in every case.
            item.SetViewed(true, MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData);
            uiNotification.Activate(false, 1);
        }

        NotifyWindows();
    }

    public void SetViewedNotifier(string key, bool value)
    {
        if (_notifiers.TryGetValue(key, out var item))
            item.SetViewed(value, MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData);
        NotifyWindows();
    }

    private void NotifyWindows()
    {
        if (UIMainController.HasInstance())
        {
            UIMainController.Instance.NotifyActiveWindows(_cachedEventArgs);
        }
    }

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
        // Clearing happens only when the loaded level is the garden scene.
        if (SceneNames.GardenScene.Equals(levelName))
        {
            foreach (var notifier in _notifiers.Values)
            {
                if (notifier.ShoudlClearViewedOnSceneLoad())
                {
                    notifier.SetViewed(false, MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData);
                }
            }
        }
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }
}
