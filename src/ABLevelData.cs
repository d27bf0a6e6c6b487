/// <summary>
/// The A/B test variant of a level that the player gets, as analytics reports it.
/// </summary>
public class ABLevelData
{
    public ABLevelData(string groupName, ABLevelAsset levelAsset, string testingId)
    {
        ABGroupName = groupName;
        LevelAsset = levelAsset;
        TestingId = testingId;
    }

    public string ABGroupName { get; private set; }
    public ABLevelAsset LevelAsset { get; private set; }
    public string TestingId { get; private set; }
}
