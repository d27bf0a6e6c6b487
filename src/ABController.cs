/*
 * Picks and keeps the player's group for level variants, then serves per-level assets from that
 * group's settings asset in the match3_levels bundle. ABController reads and writes the
 * ABSavesData record held in the storage singleton's save data, where group, last level and
 * variant persist between sessions. Initialize must settle the group before any level is served,
 * and GetABLevelData calls it itself, so callers need no set-up order.
 */
using GameDevWare.Serialization;
using System.Linq;
using Assets.Scripts.Core;

[TypeSerializer(typeof(ABSavesDataSerializer))]
public class ABSavesData
{
    /// <summary>
    /// The short keys "id", "l" and "v", not the property names, are what the serializer writes to
    /// saves.
    /// </summary>
    [ExtendedDataMember("id", null, DataMemberSerializationOptions.OptOut, null)]
    public string GroupName { get; set; }

    [ExtendedDataMember("l", null, DataMemberSerializationOptions.OptOut, null)]
    public int Level { get; set; }

    [ExtendedDataMember("v", null, DataMemberSerializationOptions.OptOut, null)]
    public int Variant { get; set; }

    /// <summary>
    /// Resetting Level and Variant to 0 drops progress tied to the previous group, so a new group
    /// starts each level from variant 0.
    /// </summary>
    public void SetNewGroup(string groupName)
    {
        this.GroupName = groupName;
        this.Level = 0;
        this.Variant = 0;
    }
}

public class ABController
{
    public bool Initialized { get; private set; }

    private string _currentGroup;
    private string[] _serverGroups;

    /// <summary>
    /// Resolved on every access, so reads and writes go straight to the live save record.
    /// </summary>
    private ABSavesData ABSavesData => MonoSingleton<StorageController>.Instance.SavesData.ABT;

    public ABController()
    {

    }

    public void Initialize() 
    {
        // Initialized is never cleared, so the group is chosen at most once per controller, even
        // when no group could be found.
        if (Initialized)
        {
            return;
        }

        _currentGroup = ABSavesData.GroupName;
        _serverGroups = GameServer.Instance.GetCurrentABGroups();

        // An empty saved group, or one with no settings asset in the bundle, is replaced by a
        // random server group whose asset exists.
        if (!IsAssetExists(_currentGroup))
        {
            _currentGroup = SelectNewGroup();

            ABSavesData.SetNewGroup(_currentGroup);
            
            OnInititialized();
            return;
        }

        // A null server list keeps the saved group; a list that omits it forces a new pick, e.g.
        // saved "B" with server groups {"A","C"} becomes A or C.
        if (_serverGroups != null && !_serverGroups.Contains(_currentGroup))
        {
            _currentGroup = SelectNewGroup();
            ABSavesData.SetNewGroup(_currentGroup);
            
            OnInititialized();
            return;
        }
       
        OnInititialized();
    }

    public ABLevelData GetABLevelData(int levelId) 
    {
        Initialize();
        ABSettings ABSettings = GetABSettings();

        if (ABSettings != null)
        {
            // The saved variant is reused only for the level last served; e.g. with Level 5 and
            // Variant 2 saved, level 5 asks for variant 2 and level 6 asks for variant 0.
            ABLevelAsset levelAsset = ABSettings.GetLevelAsset(levelId, levelId != ABSavesData.Level ? 0 : ABSavesData.Variant);

            if (levelAsset != null)
            {
                // The returned asset's variant is stored, not the requested one, so the save
                // matches what the settings gave back.
                ABSavesData.Level = levelId;
                ABSavesData.Variant = levelAsset.variant;
                return new ABLevelData(_currentGroup, levelAsset, ABSettings.GetTestingId());
            }
        }

        // Null means no group, no settings asset, or no asset for this level.
        return null;
    }

    private void OnInititialized()
    {
        Initialized = true;
    }

    private string SelectNewGroup()
    {
        if (_serverGroups != null && _serverGroups.Length > 0)
        {
            string[] existanceGroups = _serverGroups.Where(x => IsAssetExists(x)).ToArray();
            if (existanceGroups.Count() > 0)
            {
                // The int overload of Random.Range excludes its upper bound, so with 3 candidates
                // the index is 0, 1 or 2.
                return existanceGroups[UnityEngine.Random.Range(0, existanceGroups.Count())];
            }
        }

        // With no server list or no group whose asset exists, the group becomes null.
        return null;
    }

    private bool IsAssetExists(string groupName)
    {
        if (string.IsNullOrEmpty(groupName))
            return false;

        // A group counts as existing when the match3_levels bundle holds an ABSettings asset of
        // that name.
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<ABSettings>("match3_levels", groupName, true) != null;
    }

    private ABSettings GetABSettings()
    {
        if (string.IsNullOrEmpty(_currentGroup))
        {
            return null;
        }

        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<ABSettings>("match3_levels", _currentGroup, true);
    }
}
