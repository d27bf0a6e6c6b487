/*
 * Routes a granted reward to one of seven serialized flying-element animators, choosing the
 * spawned prefab and the animation parameters by reward type. PlayRewardAnimation reads the
 * reward's type and amount and measures the start item in world space using the root UI canvas
 * scale. It then builds a UIFlyingAnimParams that the matching Play*Animation wrapper hands to its
 * animator. For coins, Frendies and keys it first draws the shown counter at the stored value
 * minus the reward, then raises it through the UpdateUI methods as items land, broadcasting each
 * value to active windows.
 */
using UnityEngine;
using DG.Tweening;
using System;


/// <summary>
/// Unity adds a UIFlyingElementsAnimation to this GameObject if none is present; the fields below
/// are still assigned one by one in the Inspector.
/// </summary>
[RequireComponent(typeof(UIFlyingElementsAnimation))]
public class RewardAnimController : MonoBehaviour 
{
	/// <summary>
	/// _flyingDefault has no fixed prefab, because PlayAnimation sets one on each call; the other
	/// animators are picked per reward type, as in PlayRewardAnimation and GetFlyAnimByType.
	/// </summary>
	[SerializeField] private UIFlyingElementsAnimation _flyingDefault;
	[SerializeField] private UIFlyingElementsAnimation _flyingCoins;
	[SerializeField] private UIFlyingElementsAnimation _flyingKeys;
	[SerializeField] private UIFlyingElementsAnimation _flyingFrendies;
	[SerializeField] private UIFlyingElementsAnimation _flyingBooster;
	[SerializeField] private UIFlyingElementsAnimation _flyingHearts;
	[SerializeField] private UIFlyingElementsAnimation _flyingRoullete;

	/// <summary>
	/// Any reward type without a case below plays nothing, and callback is never invoked for it.
	/// The callback is only stored in the params, so when it runs is decided by the animator.
	/// </summary>
	public void PlayRewardAnimation(BaseReward reward, RectTransform rewardItem, Action callback = null, bool ignoreBlocker = false)
	{
		// The root canvas scale is passed to every GetWorldRect call below to get the start item's
		// rect in world space.
		Vector3 scaleFromRect = UIMainController.Instance.GetUICanvas().GetComponent<RectTransform>().localScale;

		switch (reward.GetRewardType())
		{
			case RewardType.Coins:
			{
				// The shown counter starts at the stored balance minus the reward. For example,
				// balance 150 and reward 50 show 100, and a landed item reporting x redraws it as
				// 100 + x.
				var prevValue = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins) - reward.GetAmount();
				UpdateUICoins(prevValue);
                
				UIFlyingAnimParams animParams = new UIFlyingAnimParams()
				{
					startPoint = rewardItem.position,
					startWorldRect = rewardItem.GetWorldRect(scaleFromRect),
					callback = callback,
					endFlyingItem = (x => { UpdateUICoins(prevValue + x); }),
					totalRewardCount = reward.GetAmount(),
					rewardType = reward.GetRewardType()
				};
				PlayCoinsAnimation(animParams);
			}
				break;
			case RewardType.RouletteSpin:
			{
				// The prefab is looked up by the reward's UI prefab name in the RewardPrefabs
				// resource folder, and its text is emptied before it becomes the roulette
				// animator's spawn prefab.
				var uiPrefabName = reward.GetUIPrefabName();
				var uiReward = ResourceManager.GetResource<GameObject>(nameof(ResourcesFoldersEnum.RewardPrefabs), uiPrefabName).GetComponent<UIRewardItem>();
				uiReward.textElement.text = string.Empty;

				if (uiReward != null)
				{
					_flyingRoullete.SetPrefabToSpam(uiReward.gameObject);

					// A spin always flies as one item, whatever the reward amount.
					UIFlyingAnimParams animParams = new UIFlyingAnimParams()
					{
						startPoint = rewardItem.position,
						startWorldRect = rewardItem.GetWorldRect(scaleFromRect),
						callback = callback,
						totalRewardCount = 1,
						ignoreBlocker = ignoreBlocker,
						rewardType = reward.GetRewardType()
					};
					PlayRoulleteAnimation(animParams);
				}
			}
				break;
			case RewardType.BoosterBroom:
			case RewardType.BoosterDoubleIcecream:
			case RewardType.BoosterMixAndDouble:
			case RewardType.BoosterTripleAndDouble:
			case RewardType.BoosterSwap:
			case RewardType.BoosterIcecreamBox:
            case RewardType.BoosterDeprecated:
	        {
				var uiPrefabName = reward.GetUIPrefabName();
				// Booster flights take their move duration and curve from the
				// BoostersFlyingSettings asset in the settings bundle.
				var settings = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<FlyingSettings>("settings", "BoostersFlyingSettings");
				var uiReward = ResourceManager.GetResource<GameObject>(nameof(ResourcesFoldersEnum.RewardPrefabs), uiPrefabName).GetComponent<UIRewardItem>();
				uiReward.textElement.text = string.Empty;

	            if (uiReward != null)
	            {
		            _flyingBooster.SetPrefabToSpam(uiReward.gameObject);

		            UIFlyingAnimParams animParams = new UIFlyingAnimParams()
		            {
			            startPoint = rewardItem.position,
			            startWorldRect = rewardItem.GetWorldRect(scaleFromRect),
			            callback = callback,
			            totalRewardCount = reward.GetAmount(),
			            ignoreBlocker = ignoreBlocker,
			            rewardType = reward.GetRewardType(),
			            maxMoveDuration = settings.moveDuration,
			            curve = settings.moveCurve
					};
		            PlayBoosterAnimation(animParams);
	            }
	        }
		        break;
		    // Both life rewards share the hearts animator: one item on a spiral path with a
		    // 2-second maximum move duration, and no counter update while it flies.
		    case RewardType.OneLiveRefill:
		    case RewardType.InfiniteLives:
				{
				var uiPrefabName = reward.GetUIPrefabName();
				var uiReward = ResourceManager.GetResource<GameObject>(nameof(ResourcesFoldersEnum.RewardPrefabs), uiPrefabName);
				var uiRewardItem = uiReward.GetComponent<UIRewardItem>();
				uiRewardItem.textElement.text = string.Empty;

				_flyingHearts.SetPrefabToSpam(uiReward);

				UIFlyingAnimParams animParams = new UIFlyingAnimParams()
				{
					startPoint = rewardItem.position,
					startWorldRect = rewardItem.GetWorldRect(scaleFromRect),
					callback = callback,
					flyingAnimType = FlyingElementAnimType.Spiral,
					maxFlyCoinsCount = 1,
					maxMoveDuration = 2f,
					rewardType = reward.GetRewardType()
				};
				PlayInfiniteLivesAnimation(animParams);
			}
				break;
			case RewardType.Frendies:
			{
				// Same rollback as for coins, applied to the Frendies currency and the
				// FrendiesUpdated event.
				var prevValue = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Frendies) - reward.GetAmount();
				UpdateUIFrendies(prevValue);

				UIFlyingAnimParams animParams = new UIFlyingAnimParams()
                {
					startPoint = rewardItem.position,
					startWorldRect = rewardItem.GetWorldRect(scaleFromRect),
					callback = callback,
	                endFlyingItem = (x => { UpdateUIFrendies(prevValue + x); }),
	                totalRewardCount = reward.GetAmount(),
                    rewardType = reward.GetRewardType()
				};
				PlayFrendiesAnimation(animParams);
			}
				break;
			case RewardType.Keys:
			{
				// Keys are counted against GetStars and raise StarsUpdated, so in the UI events
				// the keys counter is the stars value.
				var prevValue = MonoSingleton<GameController>.Instance.GetStars() - reward.GetAmount();
				UpdateUIKeys(prevValue);


                UIFlyingAnimParams animParams = new UIFlyingAnimParams()
				{
					startPoint = rewardItem.position,
					startWorldRect = rewardItem.GetWorldRect(scaleFromRect),
					callback = callback,
					endFlyingItem = (x => { UpdateUIKeys(prevValue + x); }),
					totalRewardCount = reward.GetAmount(),
                    rewardType = reward.GetRewardType()
				};
				PlayKeysAnimation(animParams);
			}
				break;
		}
	}

	/// <summary>
	/// Swaps the default animator's spawn prefab on every call, so the flight uses whichever prefab
	/// was passed last.
	/// </summary>
	public void PlayAnimation(UIFlyingAnimParams animParams, GameObject customPrefab)
	{
		_flyingDefault.SetPrefabToSpam(customPrefab);
		_flyingDefault.PlayAnimation(animParams);
	}

	public void PlayCoinsAnimation(UIFlyingAnimParams animParams)
	{
		_flyingCoins.PlayAnimation(animParams);
	}

	public void PlayKeysAnimation(UIFlyingAnimParams animParams)
	{
		_flyingKeys.PlayAnimation(animParams);
	}

	public void PlayBoosterAnimation(UIFlyingAnimParams animParams)
	{
		_flyingBooster.PlayAnimation(animParams);
	}

	public void PlayInfiniteLivesAnimation(UIFlyingAnimParams animParams)
	{
		_flyingHearts.PlayAnimation(animParams);
	}

	public void PlayRoulleteAnimation(UIFlyingAnimParams animParams)
	{
		_flyingRoullete.PlayAnimation(animParams);
	}
	public void PlayFrendiesAnimation(UIFlyingAnimParams animParams)
	{
		_flyingFrendies.PlayAnimation(animParams);
	}

	/// <summary>
	/// Stops the coins, booster, hearts and Frendies animators; the default animator is stopped
	/// through KillDefaultAnimation.
	/// </summary>
	public void KillRewardAnimation()
	{
        _flyingCoins.KillAnimation();
		_flyingBooster.KillAnimation();
		_flyingHearts.KillAnimation();
		_flyingFrendies.KillAnimation();
    }

	/// <summary>
	/// all is passed unchanged to the default animator's KillAnimation.
	/// </summary>
	public void KillDefaultAnimation(bool all)
	{
		_flyingDefault.KillAnimation(all);
	}

	/// <summary>
	/// Broadcasts the new counter value to all active windows; the three UpdateUI methods differ
	/// only in their event type.
	/// </summary>
	private void UpdateUICoins(int amount)
	{
		UIMainController.Instance.NotifyActiveWindows(
			new UIEventsValueChangedArgs
				{eventType = UIEventType.CoinsUpdated, NewValue = amount});
	}

	private void UpdateUIKeys(int amount)
	{
		UIMainController.Instance.NotifyActiveWindows(
			new UIEventsValueChangedArgs
				{eventType = UIEventType.StarsUpdated, NewValue = amount});
	}

	private void UpdateUIFrendies(int amount)
    {
		UIMainController.Instance.NotifyActiveWindows(
			new UIEventsValueChangedArgs 
				{eventType = UIEventType.FrendiesUpdated, NewValue = amount});
	}

	/// <summary>
	/// Returns the animator that matches a reward type; any type not listed here gets null, so
	/// callers must check before use.
	/// </summary>
	public UIFlyingElementsAnimation GetFlyAnimByType(RewardType rewardType)
	{
		switch (rewardType)
		{
			case RewardType.Coins:
				return _flyingCoins;
			case RewardType.BoosterBroom:
			case RewardType.BoosterDoubleIcecream:
			case RewardType.BoosterMixAndDouble:
			case RewardType.BoosterTripleAndDouble:
			case RewardType.BoosterSwap:
			case RewardType.BoosterIcecreamBox:
            case RewardType.BoosterDeprecated:
                return _flyingBooster;
            case RewardType.InfiniteLives:
				return _flyingHearts;
            case RewardType.Keys:
                return _flyingKeys;
            case RewardType.Frendies:
                return _flyingFrendies;
            case RewardType.RouletteSpin:
                return _flyingRoullete;
        }
		return null;
	}
	public UIFlyingElementsAnimation GetDefaultFlyAnim()
	{
		return _flyingDefault;
	}
}
