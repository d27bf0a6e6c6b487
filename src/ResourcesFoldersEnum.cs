/// <summary>
/// Folders of Resources that the UI loads its prefabs from, by name.
/// </summary>
public enum ResourcesFoldersEnum
{
    RewardPrefabs
}
