/*
 * Adapts the platform social API to the game's social service interface on Android.
 */
using System;
using UnityEngine;

/// <summary>
/// Google Play games services, reached through the platform's social API; a finished sign-in
/// tells the windows to update.
/// </summary>
public class AndroidGooglePlaySocialServicesPlatform : ISocialServicePlatform
{
    public bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public void Authenticate(bool isManually = false)
    {
        // Open windows are told to update when sign-in ends, whether or not it succeeded.
        Social.localUser.Authenticate(success =>
        {
            UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs { eventType = UIEventType.SocialServicesUpdated });
        });
    }

    public string GetLocalUserId()
    {
        return Social.localUser.id;
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        Social.ReportScore(score, board, callback);
    }

    /// <summary>
    /// Achievements and the Google Play button are always on for this platform.
    /// </summary>
    public bool IsAchievementsSupported()
    {
        return true;
    }

    public void ReportProgress(IAchievement achievment, Action<bool> callback)
    {
        // Progress is always sent as 100, so one report completes the achievement, under its
        // Google Play id.
        Social.ReportProgress(achievment.GooglePlayId, 100.0, callback);
    }

    public bool IsGooglePlayButtonVisible()
    {
        return true;
    }

    public void Disconnect()
    {
    }
}
