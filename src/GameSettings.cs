/*
 * An asset of balance values that other code reads directly. The booster helpers search the
 * boosters array by type, and a missing type reads as 0. The seasonal skin lookup takes the first
 * active entry. The fix lists are returned by reference, so edits change the asset's lists in
 * memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game balance: hearts, boosters, deals on a failed level, rewards, fixes and seasonal skins.
/// </summary>
[CreateAssetMenu(fileName = "GameSettings", menuName = "Scriptable Objects/Game Settings")]
public class GameSettings : ScriptableObject
{
    /// <summary>
    /// What is offered to continue a failed level, in order of the fail count.
    /// </summary>
    [Serializable]
    public class DealForFail
    {
        public int PackageIndex;
        public int moves;
        public int time;
        public int price;
        public int BombsCount;
        public int DynamiteCount;
        public int HammerCount;
        public int WarheadsCount;
        public int LightningCount;
    }

    [Serializable]
    public class BoosterSettings
    {
        /// <summary>
        /// Lookups take the first entry for a type, so each type should appear once.
        /// </summary>
        public BoosterType type;
        public int price;
        public int minMatch3Level;
    }

    public int maxHearts;
    public int heartRecoveryTime;
    public int maxHeartRecoveryTime;
    public int oneHeartPrice;
    public int playableLevelsLimit;
    public int lostLizardDealPrice;
    public int minMatch3LForDailyBonus;
    public bool activateLocalBonusSystem;
    public bool activatePassSystem;
    public int[] rewardDays;
    public int rewardForUpdateGame;
    public bool getRewardForUpdate;
    public int actualAndroidVersion;
    public int actualIOSVersion;
    public int follow_us_reward_value;
    public int facebook_login_reward_coins;
    public int boosterRewardAmount;
    public float sceneDragThreshold;
    public string BundlesPostfixSD;
    public string BundlesPostfixHD;
    public bool friendiesIconEnabled;
    public DealForFail[] failDeals;
    public BoosterSettings[] boosters;
    public SceneVariant[] tematicSkins;
    public List<string> progressFixes = new List<string>();
    public List<string> persistantProgressFixes = new List<string>();

    public int GetBoosterPrice(BoosterType type)
    {
        var booster = GetBooster(type);
        // A missing type gives 0, which looks the same as a free booster.
        return booster != null ? booster.price : 0;
    }

    public int GetBoosterMinMatch3Level(BoosterType type)
    {
        var booster = GetBooster(type);
        return booster != null ? booster.minMatch3Level : 0;
    }

    /// <summary>
    /// True when a booster opens at exactly this match-3 level.
    /// </summary>
    public bool IsNewBoosterUnlocked(int level, out BoosterType type)
    {
        // This matches only an exact level. A booster with minMatch3Level 5 is reported at level 5
        // but not at 6. boosters must be assigned, because Array.Find throws on null.
        var booster = Array.Find(boosters, x => x.minMatch3Level == level);
        // The out value must be assigned, so with no match it is the enum's default.
        type = booster != null ? booster.type : default(BoosterType);
        return booster != null;
    }

    /// <summary>
    /// The seasonal skin whose time window holds now, or null.
    /// </summary>
    public string GetCurrentTematicSkinName()
    {
        // A null array gives null here. If time windows overlap, the first active skin wins.
        var skin = tematicSkins == null ? null : Array.Find(tematicSkins, x => x.IsActive());
        return skin != null ? skin.name : null;
    }

    public bool IsFriendiesIconEnabled()
    {
        return friendiesIconEnabled;
    }

    public List<string> GetProgressFixes()
    {
        // The asset's own list is returned, so changes to it stay in memory.
        return progressFixes;
    }

    public List<string> GetPersistantProgressFixes()
    {
        return persistantProgressFixes;
    }

    private BoosterSettings GetBooster(BoosterType type)
    {
        // Array.Find throws if boosters is null. Both price and level lookups go through here.
        return Array.Find(boosters, x => x.type == type);
    }
}
