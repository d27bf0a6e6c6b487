/*
 * Plain serializable record of player progress: currencies, hearts and recovery timing, match-3
 * level, win and loss streaks, and counters and one-time flags for social prompts, ratings,
 * invites and sessions. It has no logic, so whatever writes these fields defines their meaning;
 * fields without an initializer start at 0, false or null.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class ProgressBlock
{
    public int Hearts;
    public int Coins = 0;

    public int Stars = 0;

    public int Match3Level;
    public bool Match3LevelStarted;

    public bool WaitingForNextHeart;
    public int NextHeartRecoveryTime;
    public int SaveTime;
	public int WinningStreak;
	public int LosingStreak;
    public bool UsedMesseges;
    public int InviteFriendsAttemts;
    public int LastLevelWithInviteFriends;
    public int LastLevelWithFacebookReminder = 0;
    public int FacebookReminderAttemtsCount = 0;
    public int LevelsRow = 0;
    public int LastLevelCompleted = 0;
    public bool EverFbLogin;
    public bool EverClickRateUs;
    public bool EverClickFollowUs;
    public bool InviteeChecked;
    public bool FbRewardReceived;
    public int FollowUsAttempts;
    public int RateUsAttempts;
    public int LastLevelWithFollowUs;
    public int LastLevelWithRateUs;
    public int CreateTime;
    public int PlayDuration;
    public int SignInCount;
    public int AdsViews;
    public int M3Reached;
    public int Retention;
    public int Invites;
    public string InviterSocialId;
}
