using System;

/// <summary>
/// Google Play games services. No Google Play account is signed in on this device: a sign-in is
/// cancelled, so scores and achievements are not reported.
/// </summary>
public class AndroidGooglePlaySocialServicesPlatform : ISocialServicePlatform
{
    public bool IsAuthenticated()
    {
        return false;
    }

    public void Authenticate(bool isManually = false)
    {
    }

    public string GetLocalUserId()
    {
        return null;
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        if (callback != null)
        {
            callback(false);
        }
    }

    public bool IsAchievementsSupported()
    {
        return true;
    }

    public void ReportProgress(IAchievement achievment, Action<bool> callback)
    {
        if (callback != null)
        {
            callback(false);
        }
    }

    public bool IsGooglePlayButtonVisible()
    {
        return true;
    }

    public void Disconnect()
    {
    }
}
