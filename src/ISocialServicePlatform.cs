/*
 * Game service account: authenticate, local user id, score and achievement reports with bool
 * callbacks, achievement support, button visibility and disconnect.
 */
using System;

public interface ISocialServicePlatform
{
    bool IsAuthenticated();
    void Authenticate(bool isManually = false);
    string GetLocalUserId();
    void ReportScore(long score, string board, Action<bool> callback);

    bool IsAchievementsSupported();
    void ReportProgress(IAchievement achievment, Action<bool> callback);

    bool IsGooglePlayButtonVisible();

    void Disconnect();
}
