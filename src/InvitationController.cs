/*
 * Manages a one-time invitation reward. Settings come from a server response as the entry whose Id
 * is "Default". A reward flows through three calls: GetRewardList gives the reward list for a
 * number of friends, WaitForReward parks it, and ReceiveReward grants it, reports it to analytics
 * and stores it in invitation history. After that, IsInvitationRewardsAvailable stays false for
 * the life of the controller. A changed level re-requests settings only after a failed response
 * left no settings.
 */
using GameUtils;
using System;

public class InvitationController : IGameUnit
{
    private const string INVITATION_DEFAULT_SETTINGS_NAME = "Default";
    /// <summary>
    /// Stays null until a response contains an entry with Id "Default". While it is null, every
    /// availability check fails and GetRewardList returns null.
    /// </summary>
    private InvitationSettings _defaultSettings;
    /// <summary>
    /// Set when a pending reward is granted and never cleared here, so this instance grants the
    /// invitation reward at most once.
    /// </summary>
    private bool _receivedOnce;
    /// <summary>
    /// Set only on a non-Ok response and never cleared. It gates the retry in OnLevelChanged.
    /// </summary>
    private bool _errorOnPreviousRequest;
    /// <summary>
    /// Holds the reward between WaitForReward and ReceiveReward. While it is set, rewards count as
    /// unavailable, so a second list cannot be offered.
    /// </summary>
    private RewardsList _waitingRewardList;

    public InvitationController()
    {
        UpdateInvitationSettings();
    }

    public bool IsInvitationRewardsAvailable()
    {
        // The null check on _defaultSettings comes before IsAvailable, so missing settings give
        // false instead of a null dereference.
        return !_receivedOnce && _waitingRewardList == null && _defaultSettings != null && _defaultSettings.IsAvailable();
    }

    public RewardsList GetRewardList(int friendsAmount)
    {
        if (!IsInvitationRewardsAvailable())
        {
            return null;
        }

        return _defaultSettings.GetRewardList(friendsAmount);
    }

    public void WaitForReward(RewardsList rl)
    {
        // Does not check availability, and it overwrites any list already waiting.
        _waitingRewardList = rl;
    }

    public void ReceiveReward(int amount)
    {
        // The reward is granted only when a list is waiting. The friend count below is added to
        // history in every case.
        if (_waitingRewardList != null)
        {
            _receivedOnce = true;
            _waitingRewardList.ReceiveAllRewards(RewardSourceType.Default);
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                MonoSingleton<AnalyticsController>.Instance.TrackReward(_waitingRewardList, "invitation", "location");
            }

            // Cleared only after TrackReward has used the list.
            _waitingRewardList = null;
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.InvitationHistory.StoreInvitationReward();
        }

        MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.InvitationHistory.AddInviteFriends(amount);
    }

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
        // Retries only when the last response failed and no settings were ever obtained.
        if (_errorOnPreviousRequest && _defaultSettings == null)
        {
            UpdateInvitationSettings();
        }
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }

    private void UpdateInvitationSettings()
    {
        UnityEngine.Debug.LogWarning("Ignore request of invitation settings");
    }

    private void OnGotInvitations(GameServerResponse resp)
    {
        if (resp.status == GameServerResponseStatus.Ok)
        {
            try
            {
                // A missing "list" key or a bad entry throws. The catch below logs it and leaves
                // the current settings unchanged.
                var list = resp.data["list"].AsArray;
                for (var i = 0; i < list.Count; i++)
                {
                    var se = InvitationSettings.CreateByJson(list[i]);
                    // The first matching entry wins, and break skips the remaining entries.
                    if (INVITATION_DEFAULT_SETTINGS_NAME.Equals(se.Id))
                    {
                        _defaultSettings = se;
                        AutoShow();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Can't parse invitation settings " + e.Message);
            }
        }
        else
        {
            _errorOnPreviousRequest = true;
        }
    }

    private void AutoShow()
    {
        // The dialog opens only when a reward is still available and the friends platform reports
        // a login.
        if (IsInvitationRewardsAvailable() && MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("InviteFriendsDialog");
        }

    }
}
