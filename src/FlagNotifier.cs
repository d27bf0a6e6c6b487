/*
 * A Notifier whose viewed state is stored in the save's UI notification flags rather than in a
 * field, and which answers false when asked whether to clear on scene load.
 */
using System;

public class FlagNotifier : Notifier {
	private UINotificationsFlags _flags;
    
    public FlagNotifier(string key, UINotificationsFlags flags, string parentKey = null, Predicate<SavesData> availablePredicate = null) : base(key, parentKey, availablePredicate) {
        _flags = flags;
    }

    public override void SetViewed(bool value, SavesData savesData) {
        // Viewing removes the flags and unviewing adds them back, so flags that are still set mean
        // the notification is not yet seen.
        if (value) {
            savesData.Progress.RemoveUINotificationflags(_flags);
        } else {
            savesData.Progress.AddUInotificationFlags(_flags);
        }
    }

    public override bool IsAvailable(SavesData savesData) {
        // The optional predicate is consulted only while the flags are still set.
        if (!savesData.Progress.CheckUINotificationFlags(_flags)) {
            return false;
        }

        return AvailablePredicate != null ? AvailablePredicate.Invoke(savesData) : true;
    }

    public override bool ShoudlClearViewedOnSceneLoad() {
        return false;
    }
}
