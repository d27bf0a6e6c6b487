/// <summary>
/// Bit flags for new-content markers; NewQuest | NewFriend is 9.
/// </summary>
[System.Flags]
public enum UINotificationsFlags
{
    NewQuest = 1,
    NewStoryPhoto = 2,
    NewHistoricalPhoto = 4,
    NewFriend = 8,
    NewShopItem = 16,
    NewWardrobeItem = 32
}
