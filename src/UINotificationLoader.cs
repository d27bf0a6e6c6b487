/*
 * Lists the flag-based UI notifiers: five under the journal key and the wardrobe one under the
 * magic box key.
 */
using System.Collections.Generic;

public class UINotificationLoader {
    /// <summary>
    /// Because this is an iterator, each enumeration builds new notifier objects; FlagNotifier
    /// keeps its viewed state in save data, so that state carries over.
    /// </summary>
    public IEnumerable<Notifier> LoadUINotifications() {
        yield return new FlagNotifier( UIConstants.UI_NOTIFICATION_KEY_QUESTS, UINotificationsFlags.NewQuest, UIConstants.UI_NOTIFICATION_KEY_JOURNAL);
        yield return new FlagNotifier( UIConstants.UI_NOTIFICATION_KEY_STORY_PHOTOS, UINotificationsFlags.NewStoryPhoto, UIConstants.UI_NOTIFICATION_KEY_JOURNAL);
        yield return new FlagNotifier( UIConstants.UI_NOTIFICATION_KEY_HISTORICAL_PHOTOS, UINotificationsFlags.NewHistoricalPhoto, UIConstants.UI_NOTIFICATION_KEY_JOURNAL);
        // The predicate ignores its save data and reads the journal settings, so Friends is
        // available only while that tab is enabled; Shop works the same way.
        yield return new FlagNotifier( UIConstants.UI_NOTIFICATION_KEY_FRIENDS, UINotificationsFlags.NewFriend, UIConstants.UI_NOTIFICATION_KEY_JOURNAL, 
            delegate(SavesData x) { return ResourceManager.GetJournalSettings().IsFriendsTabEnabled(); });
        yield return new FlagNotifier( UIConstants.UI_NOTIFICATION_KEY_SHOP, UINotificationsFlags.NewShopItem, UIConstants.UI_NOTIFICATION_KEY_JOURNAL,
            delegate (SavesData x) { return ResourceManager.GetJournalSettings().IsShopTabEnabled(); });

        yield return new FlagNotifier( UIConstants.UI_NOTIFICATION_KEY_WARDROBE , UINotificationsFlags.NewWardrobeItem, UIConstants.UI_NOTIFICATION_KEY_MAGIC_BOX);
    }
}
