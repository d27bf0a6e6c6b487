/*
 * Rewards the player for their Facebook friend count: it lists the friends, fills a progress bar
 * across reward tiers and grants any tier reward not yet claimed. CreateWindow copies the tier
 * thresholds from settings. OpenWindow loads the friends, and FacebookFriendsReady fills the grid,
 * pads it with placeholders and calls FrendiesSet to compute progress and pick the rewards.
 * PlayFrendiesAnim grants and animates the reward once the window is idle open, either right away
 * or later from OnWindowStateChanged.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class UIFrendiesPopUp : UIBaseWindow {
    public GameObject noFriendsLabel;

    public GameObject loadingLabel;

    public GameObject titleLabel;

    public UIFrendiesContainer frendiesContainer;

    [SerializeField] private UIFrendiesSet[] frendiesSets;

    public Image progressFillImg;

    public TextMeshProUGUI friendsCountT;

    public GameObject friendsCountLabel;

    public GameObject fakeTemplate;

    public GameObject fakePlusTemplate;

    /// <summary>
    /// Tween duration for a full bar; the actual fill time scales with the final fill amount.
    /// </summary>
    [SerializeField] private float progressBarSpeed = 3;

    /// <summary>
    /// Limits permission handling to one denied check per opening; OpenWindow resets it.
    /// </summary>
    private int _permissionRequestsCounter;

    /// <summary>
    /// The last tier due for a reward; while it is non-null, a reward is waiting for
    /// PlayFrendiesAnim.
    /// </summary>
    private UIFrendiesSet _curRewardSet;

    private float _finalFillAmount;
    /// <summary>
    /// Sum of all tier rewards due in this opening, granted as a single reward.
    /// </summary>
    private int _totalReward;

    /// <summary>
    /// While true, closing also closes the tutorial dialog; InviteFriends sets it to false so that
    /// dialog stays open.
    /// </summary>
    private bool _closeFue = true;

    protected override void CreateWindow() {
        base.CreateWindow();
        FrendiesSettings settings = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<FrendiesSettings>("settings", "FrendiesSettings");
        // Tiers beyond the end of the settings list keep their existing values.
        for (int j = 0; j < frendiesSets.Length; j++) {
            if (j < settings.frendiesRewards.Count) {
                frendiesSets[j].FriendsCount = settings.frendiesRewards[j].friendCount;
                frendiesSets[j].FrendiesReward = settings.frendiesRewards[j].frendiesReward;
            }
        }
    }

    public override void OpenWindow() {
        base.OpenWindow();
        noFriendsLabel.SetActive(false);
        titleLabel.SetActive(false);
        loadingLabel.SetActive(true);
        _permissionRequestsCounter = 0;
        _totalReward = 0;
        if (MonoSingleton<SocialController>.HasInstance && MonoSingleton<SocialController>.Instance.FriendsPlatform != null) {
            List<FacebookSocialPlatform.FBFriend> friends = MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriends();
            // Cached friends are used directly; otherwise they are loaded, with
            // FacebookFriendsReady as the callback.
            if (friends == null || friends.Count == 0) {
                MonoSingleton<SocialController>.Instance.FriendsPlatform.LoadFriends(FacebookFriendsReady);
            } else {
                FacebookFriendsReady(MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriends());
            }

            MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName("dc_frendies_part2");
        } else {
            CloseWindow();
        }
    }

    public override void CloseWindow() {
        base.CloseWindow();
        UIGameWindow uIGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        uIGameWindow.RewardAnimation.KillRewardAnimation();
        uIGameWindow.ShowBottomElements();
        if (_closeFue) {
            BaseDialog dialog = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("GameFUEDialog");
            if (dialog != null) {
                dialog.Close();
            }
        }
        frendiesContainer.ClearAllItems();
    }

    public void FacebookFriendsReady(List<FacebookSocialPlatform.FBFriend> list) {
        // With no friends, permissions are checked. If granted, the no-friends label is shown; if
        // refused, only the counter changes and the loading label stays visible.
        if (list == null || list.Count == 0) {
            MonoSingleton<SocialController>.Instance.FriendsPlatform.CheckPermissions(delegate (bool canUseFriends)
            {
                if (!canUseFriends) {
                    if (_permissionRequestsCounter > 0) {
                        return;
                    }
                    _permissionRequestsCounter++;
                } else {
                    frendiesContainer.ClearAllItems();
                    friendsCountLabel.gameObject.SetActive(false);
                    NoFriendsAction();
                }
            });
            return;
        }
        friendsCountLabel.gameObject.SetActive(true);
        loadingLabel.SetActive(false);
        titleLabel.SetActive(true);
        frendiesContainer.UpdateContainer(MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriends());
        SpamFakeUIFrendies(MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriends().Count);
        FrendiesSet();
    }

    private void NoFriendsAction() {
        loadingLabel.SetActive(false);
        noFriendsLabel.SetActive(true);
    }

    /// <summary>
    /// Opens the game window's invite flow, then closes while leaving the tutorial dialog open.
    /// </summary>
    public void InviteFriends() {
        UIGameWindow uIGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        uIGameWindow.OnInviteFriendsButtonClick();
        _closeFue = false;
        CloseWindow();
    }

    private void FrendiesSet() {
        int friendsCount = 0;
        // Outside production the star count is used as the friend count.
        if (ResourceManager.GetGeneralSettings().environment == GeneralSettings.Environment.Production) {
            friendsCount = MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriends().Count;
        } else {
            friendsCount = GameController.Instance.GetStars();
        }
        friendsCountT.text = friendsCount.ToString();
        if (friendsCount > 0) {
            _finalFillAmount = 0f;
            int tiersReached = 0;
            for (int i = 0; i < frendiesSets.Length; i++) {
                // tiersReached counts the tiers reached in a row. After the first missed tier it
                // equals i, so later tiers add nothing.
                if (tiersReached >= i) {
                    if (friendsCount >= frendiesSets[i].FriendsCount || friendsCount == 0) {
                        tiersReached++;
                        // Each fully reached tier fills one sixth of the bar.
                        _finalFillAmount += 0.16666667f;
                    } else {
                        // With thresholds 5 and 10 and 7 friends, tier 0 adds 1/6 and tier 1 adds
                        // (7-5)/(10-5)/6 ≈ 0.067, for a total of about 0.233; a third tier would
                        // add nothing.
                        int previousThreshold = ((i > 0) ? frendiesSets[i - 1].FriendsCount : 0);
                        float tierProgress = (float)(friendsCount - previousThreshold) / (float)(frendiesSets[i].FriendsCount - previousThreshold);
                        _finalFillAmount += tierProgress / 6f;
                    }
                }
            }
            for (int j = 0; j < frendiesSets.Length; j++) {
                // A tier shows as unlocked only within the run of consecutive reached tiers.
                frendiesSets[j].Unlock(tiersReached> j);
                // A tier is due when its threshold is above the last rewarded threshold and no
                // higher than the current count. All due tiers add to one reward, and
                // _curRewardSet ends at the last due tier.
                int lastRewardedCount = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.CurrentFriendsRewardCount;
                if (lastRewardedCount < frendiesSets[j].FriendsCount && frendiesSets[j].FriendsCount <= friendsCount) {
                    GetFrendiesReward(frendiesSets[j]);
                }
            }
        }
        if (_curRewardSet != null) {
            // A pending reward animates the bar; without one, the fill is set instantly.
            progressFillImg.DOFillAmount(_finalFillAmount, progressBarSpeed * _finalFillAmount);
            // If the window is still opening, the reward waits for OnWindowStateChanged.
            if (CurrentState == WindowState.IdleOpen) {
                PlayFrendiesAnim();
            }
        } else {
            progressFillImg.fillAmount = _finalFillAmount;
        }
    }

    private void GetFrendiesReward(UIFrendiesSet set) {
        _totalReward += set.FrendiesReward;
        _curRewardSet = set;
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.FrendiesForFriendsReceived(set.FriendsCount, set.FrendiesReward);
        }
    }

    private void PlayFrendiesAnim() {
        if (_curRewardSet != null) {
            // Grants the summed reward and stores the last tier's threshold so those tiers are not
            // paid again.
            var reward = BaseReward.CreateRewardByType(RewardType.Frendies, _totalReward);
            reward.ReceiveReward();
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.CurrentFriendsRewardCount = _curRewardSet.FriendsCount;
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                var source = string.Format("friendies_{0}", _curRewardSet.FriendsCount);
                MonoSingleton<AnalyticsController>.Instance.TrackReward(reward, source, "location");
            }
                
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation.PlayRewardAnimation(reward, _curRewardSet.FrendiesRect());
            // Cleared so that a later state change does not grant the reward twice.
            _curRewardSet = null;
        }
    }

    public override void OnWindowStateChanged() {
        base.OnWindowStateChanged();
        if (CurrentState == WindowState.IdleOpen) {
            PlayFrendiesAnim();
        }
    }

    private void SpamFakeUIFrendies(int spamedItemsCount) {
        // One invite button plus placeholders fill the grid up to 30 cells: with 5 friends, 1 plus
        // item and 24 placeholders are added, while 29 or more friends get only the plus item.
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(fakePlusTemplate);
        gameObject.transform.SetParent(frendiesContainer.elementsRoot, false);
        gameObject.GetComponent<Button>().onClick.AddListener(InviteFriends);
        spamedItemsCount++;
        if (spamedItemsCount < 30) {
            for (int i = 0; i < 30 - spamedItemsCount; i++) {
                GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(fakeTemplate);
                gameObject2.transform.SetParent(frendiesContainer.elementsRoot, false);
            }
        }
    }
}
