/*
 * Saved fields under short keys, with helpers that edit them in place. FUE and UINotifications are
 * int bit sets, changed with OR to add and AND NOT to remove. RewardTokens is an ordered list
 * without duplicates; each helper first makes sure the list is not null. FillByStartValues
 * prepares a new player's block.
 */
using System.Collections.Generic;
using GameDevWare.Serialization;

/// <summary>
/// The player's progress block of the save: balances, lives, levels, counters and FUE and
/// notification flags. Times are unix seconds.
/// </summary>
[TypeSerializer(typeof(ProgressBlockSerializer))]
public class ProgressData
{
    /// <summary>
    /// Each value is a separate bit, so several flags can be stored together in the FUE int.
    /// </summary>
    [System.Flags]
    public enum FUEFlags
    {
        None = 0,
        FirstEnableStar = 1,
        FirstEnableCoin = 2,
        InfiniteLives = 4,
        DailyBonus = 8,
        OutOfMoves = 16,
        CompletedLevelWindow = 32,
        InteriorIcon = 64,
        FreeHammerReceived = 128,
        FreeSwapReceived = 256,
        TournamentLevelCompleted = 512,
        TournamentStarted = 1024,
        FirstEnableFrendies = 2048
    }

    /// <summary>
    /// The heart count a new player starts with.
    /// </summary>
    private const int StartHearts = 5;

    /// <summary>
    /// The short string is the saved name: renaming it means values in existing saves are no longer
    /// read into the field.
    /// </summary>
    [ExtendedDataMember("c")]
    public int Coins;
    [ExtendedDataMember("s")]
    public int Stars;
    [ExtendedDataMember("h")]
    public int Hearts;
    [ExtendedDataMember("l")]
    public int Match3Level;
    [ExtendedDataMember("lr", null, DataMemberSerializationOptions.ZeroValue)]
    public int M3LevelReached;
    [ExtendedDataMember("nhr", null, DataMemberSerializationOptions.ZeroValue)]
    public int NextHeartRecoveryTime;
    [ExtendedDataMember("wnh", null, DataMemberSerializationOptions.ZeroValue)]
    public bool WaitingForNextHeart;
    [ExtendedDataMember("iet", null, DataMemberSerializationOptions.ZeroValue)]
    public int InfEndTime;
    [ExtendedDataMember("ild", null, DataMemberSerializationOptions.ZeroValue)]
    public int InfLeftDuration;
    [ExtendedDataMember("iml", null, DataMemberSerializationOptions.ZeroValue)]
    public int InfM3Level;
    [ExtendedDataMember("imlc", null, DataMemberSerializationOptions.ZeroValue)]
    public bool InfM3LevelCompleted;
    [ExtendedDataMember("ws", null, DataMemberSerializationOptions.ZeroValue)]
    public int WinningStreak;
    [ExtendedDataMember("ls", null, DataMemberSerializationOptions.ZeroValue)]
    public int LosingStreak;
    /// <summary>
    /// Holds the FUEFlags bits.
    /// </summary>
    [ExtendedDataMember("fue", null, DataMemberSerializationOptions.ZeroValue)]
    public int FUE;
    /// <summary>
    /// Holds UINotificationsFlags bits.
    /// </summary>
    [ExtendedDataMember("uin", null, DataMemberSerializationOptions.ZeroValue)]
    public int UINotifications;
    [ExtendedDataMember("dbc", null, DataMemberSerializationOptions.ZeroValue)]
    public int DailyBonusCounter;
    [ExtendedDataMember("dbt", null, DataMemberSerializationOptions.ZeroValue)]
    public int LastTimeUpdatedDailyBonus;
    [ExtendedDataMember("av", null, DataMemberSerializationOptions.ZeroValue)]
    public int AdsViews;
    [ExtendedDataMember("avd", null, DataMemberSerializationOptions.ZeroValue)]
    public int AdsViewsCurrentDay;
    [ExtendedDataMember("ct", null, DataMemberSerializationOptions.ZeroValue)]
    public int CreateTime;
    [ExtendedDataMember("st", null, DataMemberSerializationOptions.ZeroValue)]
    public int SaveTime;
    [ExtendedDataMember("sic", null, DataMemberSerializationOptions.ZeroValue)]
    public int SignInCount;
    [ExtendedDataMember("pd", null, DataMemberSerializationOptions.ZeroValue)]
    public float PlayDuration;
    [ExtendedDataMember("r", null, DataMemberSerializationOptions.ZeroValue)]
    public int Retention;
    [ExtendedDataMember("elf", null, DataMemberSerializationOptions.ZeroValue)]
    public bool EverLoginToFacebook;
    [ExtendedDataMember("fbr", null, DataMemberSerializationOptions.ZeroValue)]
    public bool FbRewardReceived;
    [ExtendedDataMember("fra", null, DataMemberSerializationOptions.ZeroValue)]
    public int FacebookReminderAttemtsCount;
    [ExtendedDataMember("frl", null, DataMemberSerializationOptions.ZeroValue)]
    public int LastLevelWithFacebookReminder;
    [ExtendedDataMember("ecf", null, DataMemberSerializationOptions.ZeroValue)]
    public bool EverClickFollowUs;
    [ExtendedDataMember("fua", null, DataMemberSerializationOptions.ZeroValue)]
    public int FollowUsAttempts;
    [ExtendedDataMember("ful", null, DataMemberSerializationOptions.ZeroValue)]
    public int LastLevelWithFollowUs;
    [ExtendedDataMember("cfr", null, DataMemberSerializationOptions.ZeroValue)]
    public int CurrentFriendsRewardCount;
    [ExtendedDataMember("ifc", null, DataMemberSerializationOptions.ZeroValue)]
    public bool InvitingFriendConnected;
    [ExtendedDataMember("cav", null, DataMemberSerializationOptions.ZeroValue)]
    public int CurrentAndroidVersion;
    [ExtendedDataMember("civ", null, DataMemberSerializationOptions.ZeroValue)]
    public int CurrentIOSVersion;
    [ExtendedDataMember("urr", null, DataMemberSerializationOptions.ZeroValue)]
    public bool UpdRewardRecieved;
    [ExtendedDataMember("grfu", null, DataMemberSerializationOptions.ZeroValue)]
    public bool GetRewardForUpdate;
    [ExtendedDataMember("aid", null, DataMemberSerializationOptions.ZeroValue)]
    public string AvatarId;
    /// <summary>
    /// Kept in the order the tokens arrive.
    /// </summary>
    [ExtendedDataMember("rt", null, DataMemberSerializationOptions.ZeroValue)]
    public List<string> RewardTokens = new List<string>();

    /// <summary>
    /// Runtime only: set from SaveTime when the block is read.
    /// </summary>
    public int LastUpdateTime;

    public void FillByStartValues()
    {
        Hearts = StartHearts;
        // Levels are counted from 1.
        Match3Level = 1;
        // A new player's session starts now: there is no absence to make up for.
        SaveTime = DateTimeUtils.GetCurrentTime();
    }

    /// <summary>
    /// Called before each save; every value is already kept in its saved form.
    /// </summary>
    public void UpdateBlock()
    {
        if (RewardTokens == null)
        {
            RewardTokens = new List<string>();
        }
    }

    public void AddSignInCount()
    {
        SignInCount++;
    }

    public void ResetCurrentDayValues()
    {
        // Only the daily counter is reset; the AdsViews total keeps counting.
        AdsViewsCurrentDay = 0;
    }

    public void AddFUEFlags(FUEFlags flags)
    {
        // Adds bits and keeps the others; for example, FUE 1 with DailyBonus (8) gives 9.
        FUE |= (int)flags;
    }

    public void RemoveFUEFlags(FUEFlags flags)
    {
        // Clears only those bits; for example, 9 without 8 gives 1.
        FUE &= ~(int)flags;
    }

    public void AddUInotificationFlags(UINotificationsFlags flags)
    {
        UINotifications |= (int)flags;
    }

    public void RemoveUINotificationflags(UINotificationsFlags flags)
    {
        UINotifications &= ~(int)flags;
    }

    public bool CheckUINotificationFlags(UINotificationsFlags flags)
    {
        // True only if every requested bit is set: with UINotifications 5, checking 4 gives true,
        // but checking 6 gives false because 5 & 6 is 4.
        return (UINotifications & (int)flags) == (int)flags;
    }

    public void AddRewardToken(string token)
    {
        UpdateBlock();
        // A token that is already in the list is ignored, so none is stored twice.
        if (!RewardTokens.Contains(token))
        {
            RewardTokens.Add(token);
        }
    }

    /// <summary>
    /// The oldest token not yet redeemed, or null.
    /// </summary>
    public string GetNextRewardToken()
    {
        UpdateBlock();
        // The first element is the oldest, because tokens are appended and removal keeps the
        // order.
        return RewardTokens.Count > 0 ? RewardTokens[0] : null;
    }

    public void RemoveRewardToken(string token)
    {
        UpdateBlock();
        // Does nothing if the token is not in the list.
        RewardTokens.Remove(token);
    }
}
