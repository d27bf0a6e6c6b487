/*
 * Popup that shows tournament rewards and flies them into the game UI. SetData picks a background
 * by tournament type and spawns one item per reward at _animPoint1. OpenWindow resets the gift
 * clip and locks the buttons and Escape. When the open animation starts, AnimateRewardFlight
 * staggers the items along curved paths to their slots, hands them to the game window's reward
 * animation and unlocks the window. Closing kills that animation, and the Closed state destroys
 * the spawned items.
 */
using DG.Tweening;
using M3Tournaments;
using UnityEngine;
using UnityEngine.UI;

public class UITournamentRewardPopup : UISimplePopupWindow
{
	[SerializeField] private float _margin;
	[SerializeField] private Vector2 _animPoint1;
	[SerializeField] private Vector2 _animPoint2;
	[SerializeField] private float _animDuration;
	[SerializeField] private GameObject[] _backgrounds;
	[SerializeField] private Animation _giftAnimation;

    [Space]
	[SerializeField] private float _maxScale;

    [Space]
	[SerializeField] private float _flightDelay;
	[SerializeField] private float _delay;

	[Space]
	[SerializeField] private Button[] _buttons;

	public RectTransform rewardsRoot;

    private UIRewardItem[] _goRewards;

	/// <summary>
	/// Set from OpenWindow until the flight sequence ends; while true, Escape is ignored and the
	/// buttons stay non-interactable.
	/// </summary>
	private bool _blockWindow = false;
    
	/// <summary>
	/// Sibling index of rewardsRoot, captured on the first open and restored on later ones, because
	/// the flight raises rewardsRoot to the last sibling.
	/// </summary>
	private int _rewardSiblingIndex = -1;

	public override void OpenWindow()
	{
		base.OpenWindow();

		BringToTheForeground();

		if (_giftAnimation != null)
		{
			AnimationClip clip = _giftAnimation.clip;
			// Samples the clip at time 0 so the gift shows its first pose until the open animation
			// plays it.
			clip.SampleAnimation(_giftAnimation.gameObject, 0);
		}
		
		_blockWindow = true;
		for (var i = 0; i < _buttons.Length; i++)
		{
			_buttons[i].interactable = false;
		}

		if (_rewardSiblingIndex < 0)
		{
			_rewardSiblingIndex = rewardsRoot.GetSiblingIndex();
		}
		else
		{
			rewardsRoot.SetSiblingIndex(_rewardSiblingIndex);
		}
		
		if (AnalyticsController.HasInstance)
		{
			AnalyticsController.Instance.TrackTournamentScreen("tour_reward");
		}
    }
	
	public override void CloseWindow()
	{
		base.CloseWindow();
		
		UIGameWindow gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
		gameWindow.RewardAnimation.KillRewardAnimation();
	}
	

	public override void OnWindowStateChanged()
	{
		switch (CurrentState)
		{
			case WindowState.OpenAnimation:
				if (_giftAnimation != null)
				{
					_giftAnimation.Play();
					
					// The flight starts _flightDelay after the gift animation begins; without a
					// gift animation it starts at once.
					InvokeHelper.Invoke(
						AnimateRewardFlight,
						_flightDelay
					);
				}
				else
				{
					AnimateRewardFlight();
				}
				break;

			case WindowState.Closed:
				foreach (Transform child in rewardsRoot)
				{
					Destroy(child.gameObject);
				}
				break;
		}
	}

	public override void TryCloseWindowByEscapeButton()
	{
		if (_blockWindow)
		{
			return;
		}
		
		base.TryCloseWindowByEscapeButton();
	}

	public void SetData(M3TournamentType type, M3TournamentReward m3Reward)
	{
		UpdateBackground(type);

		// An item is spawned only where a prefab exists for the reward's UI prefab name; other
		// slots stay null and the flight skips them.
		if (m3Reward != null && m3Reward.rewards != null)
		{
			_goRewards = new UIRewardItem[m3Reward.rewards.Length];
			for (int i = 0; i < m3Reward.rewards.Length; i++)
			{
				BaseReward reward = BaseReward.CreateRewardByRewardData(m3Reward.rewards[i]);
				GameObject rewardPref = ResourceManager.GetResource<GameObject>("RewardPrefabs", reward.GetUIPrefabName());

				if (rewardPref != null)
				{
					RectTransform rewardItem =
						Instantiate(rewardPref, rewardsRoot, false).GetComponent<RectTransform>();
					
					var controller = rewardItem.GetComponent<UIRewardItem>();
                    controller.SetReward(reward, true);
					
					rewardItem.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, .5f);
					rewardItem.GetComponent<RectTransform>().anchorMax = new Vector2(.5f, .5f);

					rewardItem.transform.localPosition = _animPoint1;
					
					_goRewards[i] = controller;
				}
			}
		}
	}

	private void UpdateBackground(M3TournamentType type)
	{
		for (int i = 0; i < _backgrounds.Length; i++)
		{
			_backgrounds[i].SetActive(i == (int)type);
		}
	}
	
	private void AnimateRewardFlight()
	{
		if (_goRewards == null)
		{
			UnblockWindow();
			return;
		}

		InvokeHelper.Invoke(
			() =>
			{
				rewardsRoot.SetAsLastSibling();
			},
			_animDuration + _goRewards.Length * _delay
		);
		
 
        for (int i = 0; i < _goRewards.Length; i++)
		{
			var go = _goRewards[i];

			// Final slots are _margin apart and centered on 0; 3 rewards with _margin 100 give x =
			// −100, 0 and 100.
			float pointX = (i - (_goRewards.Length - 1) * 0.5f) * _margin;
			Vector3[] path = new Vector3[]
			{
				_animPoint1,
				_animPoint2,
				new Vector2(pointX, 0)
			};

			InvokeHelper.Invoke(
				() =>
				{
					if (go != null)
					{
						go.transform.DOLocalPath(path, _animDuration, PathType.CatmullRom, PathMode.Full3D);

						// Grows to _maxScale over half the flight and shrinks back over the other
						// half, through a two-loop yoyo.
						Tweener animScale = go.transform.DOScale(Vector3.one * _maxScale, _animDuration * 0.5f);
						animScale.SetLoops(2, LoopType.Yoyo);
						animScale.Play();
					}
				},
				_delay*i
			);
			
			var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
			
			// At _animDuration + count × _delay, one _delay after the last item lands, each item
			// goes to the game window's reward animation. For 3 rewards, duration 1 and delay 0.2,
			// the last item lands at 1.4 and the handoff comes at 1.6.
			InvokeHelper.Invoke(
				() =>
				{
					if (go != null)
					{
						RewardAnimController controller = gameWindow.RewardAnimation;
						BaseReward reward = go.rewardReference;
						RectTransform startPoint = go.GetComponent<UIRewardItem>().iconRect;
						bool isBooster = go.rewardReference is BoosterReward;
						controller.PlayRewardAnimation(reward, startPoint, null, isBooster);
					}
				},
				_animDuration + _goRewards.Length * _delay
			);
		}
		
		InvokeHelper.Invoke(UnblockWindow, _animDuration + _goRewards.Length * _delay);
	}

	private void UnblockWindow()
	{
		_blockWindow = false;

		for (var i = 0; i < _buttons.Length; i++)
		{
			_buttons[i].interactable = true;
		}
	}
}
