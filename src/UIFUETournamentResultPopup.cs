/*
 * Tutorial tournament result popup: it plays a win jingle on open and hands the rewards to a
 * reward element. It reports tutorial step 0 to analytics on open and step 1 on close. SetData
 * must be called before the window closes, because CloseWindow runs the rewards list's post
 * actions.
 */
using UnityEngine;

public class UIFUETournamentResultPopup : UISimplePopupWindow
{
    [SerializeField] private UITournamentReward _rewardElement;

    private bool _isCheckRewards;
    private RewardsList _rewardsList;

    public override void OpenWindow()
    {
        base.OpenWindow();
        AudioClip clip = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", "win_jingle_v3");
        if (clip != null) {
            // Music is paused for the jingle and resumed after a delay equal to the clip's length.
            MonoSingleton<AudioManager>.Instance.gameMusic.Pause();
            MonoSingleton<AudioManager>.Instance.PlayUISound(clip, 1f, false);
            InvokeHelper.Invoke(() => 
            {
                MonoSingleton<AudioManager>.Instance.gameMusic.Play();
            }, clip.length);
        }

        _rewardElement.Idle();
        if(MonoSingleton<AnalyticsController>.HasInstance)
            MonoSingleton<AnalyticsController>.Instance.TutorialSteps.OnCustomEvent(nameId, 0);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
        _rewardsList.InvokeAllPostActions();
        if(MonoSingleton<AnalyticsController>.HasInstance)
            MonoSingleton<AnalyticsController>.Instance.TutorialSteps.OnCustomEvent(nameId, 1);
    }

    public void SetData(RewardsList rl)
    {
        _isCheckRewards = false;
        _rewardsList = rl;
    }

    public void GetReward()
    {
        // Only SetData resets this flag, so the reward is requested once per data set.
        if (_isCheckRewards)
            return;

        _isCheckRewards = true;
        // CloseWindow is passed as the completion; the extra callback opens the roulette when the
        // list holds a spin reward.
        _rewardElement.SetReward(_rewardsList, CloseWindow, () =>
        {

            var reward = _rewardsList.GetRewardByType<RouletteSpinReward>();
            if(reward != null)
            {
                MonoSingleton<GameController>.Instance.Roulette.ShowRouletteWindow(reward.RouletteId);
            }
        });
    }

}
