/// <summary>
/// Game event kinds numbered from 1; zero matches no member.
/// </summary>
public enum GameEventType
{
    QuestCompleted = 1,
    ProgressLoaded = 2,
    LevelCompleted = 3,
    SaveProgress = 4,
    ConnectionStatusChanged = 5,
    SpecialEventsUpdated = 6,
    LocationAssetsLoaded = 7
}
