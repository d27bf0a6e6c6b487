using System;
using System.Collections.Generic;
using System.Linq;
using Match3Engine;

/// <summary>
/// What analytics reports when a match-3 level ends: the level's start data plus the result, moves,
/// boosters, coins, deposits and tournament groups of the attempt.
/// </summary>
public class LevelEndAnalyticsData : GameUtils.LevelStartAnalyticsData
{
    public DateTime levelDate;
    public bool isTutorial;
    public bool isSuccess;
    public bool challengeCompleted;
    public List<CollectLevelLogic.CollectingProgressData> collectProgress;
    public bool isYogurtProgress;
    public int energyCounter;
    public int energySpeed;
    public int movesLeft;
    public int movesLeftTotal;
    public int movesTotal;
    public int movesSpent;
    public int addMovesSpent;
    public int durationSeconds;
    public int tries;
    public bool isNearWin;
    public int boostersUsed;
    public Dictionary<BoosterType, int> boostBought;
    public int refillCount;
    public int coinsSpent;
    public int coinsSpentConverted;
    public int coinsEarned;
    public int keysEarned;
    public int depositsCount;
    public bool newDepositor;
    public float gross;
    public bool isDepositor;
    public int tilesCollected;
    public int bombsExploded;
    public int fruitmixesUsed;
    public int rewardedVideoViews;
    public int losingStreak;
    public string mechString;
    public string match3Key;
    public int? streakStep;
    public BalanceParams balance;
    public string dailyGroupId;
    public string weeklyGroupId;
    public string monthlyGroupId;
    public Dictionary<int, int> ratios = new Dictionary<int, int>();

    /// <summary>
    /// Boosters used during the level: every booster not counted as a pre-level one.
    /// </summary>
    public int BoostUsageOnLevel()
    {
        return boostUsage == null ? 0 : boostUsage.Sum(x => x.Value) - BoostUsageBeforeLevel();
    }

    public string GetLevelType()
    {
        return match3Type.ToString().ToLower();
    }

    /// <summary>
    /// The challenge or promo the level belongs to, or null.
    /// </summary>
    public string GetLevelTypeId()
    {
        return !string.IsNullOrEmpty(challengeId) ? challengeId : match3Key;
    }

    public bool GetBackOfficeTypeId(out int typeId)
    {
        typeId = (int)match3Type;
        return Enum.IsDefined(typeof(Match3Type), match3Type);
    }
}
