/*
 * Shows the first-time tournament reward. On open it grants every configured FUE reward at once,
 * pauses game music to play a win jingle, and idles the reward box. GetReward runs once per
 * opening: it animates the box open, closes the dialog when the reward animation starts, and then
 * opens a roulette window if a spin reward was included. Closing restores the HUD and runs the
 * rewards' post actions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FUETournamentResultDialog : BaseDialog
{
	[SerializeField] private UITournamentReward _rewardElement;

	private bool _isCheckRewards = false;
	[SerializeField]
	private RewardsList _rewardsList;

	protected override void OnOpen(params object[] param)
	{
		var rewards = ResourceManager.GetTournamentSettings().fueReward;
		var receivedRewards = new RewardsList(rewards.rewards);
		// Rewards are granted before the player presses anything; the UI only presents them.
		receivedRewards.ReceiveAllRewards();

		_isCheckRewards = false;
		_rewardsList     = receivedRewards;


		var audioResource = 
			MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources",
			"win_jingle_v3");
		
		if (audioResource)
		{
			MonoSingleton<AudioManager>.Instance.gameMusic.Pause();
			MonoSingleton<AudioManager>.Instance.PlayUISound(audioResource);

			// Music resumes after a delay equal to the jingle's length in seconds.
			InvokeHelper.Invoke(() =>
				{
					MonoSingleton<AudioManager>.Instance.gameMusic.Play();
				}, 
				audioResource.length);
		}

		_rewardElement.Idle();	

		if (MonoSingleton<AnalyticsController>.HasInstance)
			MonoSingleton<AnalyticsController>.Instance.TutorialSteps.OnCustomEvent(nameId, 0);
	}

	public override void Close()
	{
		base.Close();
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
		_rewardsList.InvokeAllPostActions();
		if (MonoSingleton<AnalyticsController>.HasInstance)
			MonoSingleton<AnalyticsController>.Instance.TutorialSteps.OnCustomEvent(nameId, 1);
	}

	public void GetReward()
	{
		// Repeated clicks are ignored until the next OnOpen resets the flag.
		if (_isCheckRewards)
			return;

		_isCheckRewards = true;
		if (_rewardsList == null)
		{
			this.Close();
		}

		_rewardElement.SetReward(_rewardsList, 
			() => Close(),
      () =>
      {
        var spinReward = _rewardsList.GetRewardByType<RouletteSpinReward>();
        if( spinReward != null )
        {
          MonoSingleton<GameController>.Instance.Roulette.ShowRouletteWindow(spinReward.RouletteId);
        }
      }
		);
	}
}
