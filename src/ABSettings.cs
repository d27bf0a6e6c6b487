using System.Linq;
using UnityEngine;

/// <summary>
/// An A/B test group's settings asset: its testing id and the level variants it serves.
/// </summary>
public class ABSettings : ScriptableObject
{
    [SerializeField] private string _testingId;
    [SerializeField] private ABLevelAsset[] _levels = new ABLevelAsset[0];

    public string GetTestingId()
    {
        return _testingId;
    }

    /// <summary>
    /// The given variant of the level, else its first variant, or null for a level the group
    /// does not test.
    /// </summary>
    public ABLevelAsset GetLevelAsset(int levelId, int variant)
    {
        var levels = _levels.Where(x => x != null && x.levelId == levelId).ToList();
        return levels.FirstOrDefault(x => x.variant == variant) ?? levels.FirstOrDefault();
    }
}
