/*
 * Builds the horizontally scrolling daily bonus strip from DailyBonusData and manages its scroll
 * position and arrow buttons. UpdateContainer adds one element per bonus day, plus one special
 * element per set under the special root. Each element is marked passed or not from the stored
 * bonus counter. The strip then scrolls to the current circle after a short delay.
 */
using UnityEngine.UI;
using System;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;

public class DailyBonusElement
{
	/// <summary>
	/// Its string form is the container key for the element.
	/// </summary>
	public int dayId;

	void Start()
	{
	}

	void Update()
	{

	}
}

public class UIDailyBonusContainer : UIContainer<UIDailyBonusElement, DailyBonusElement>
{
	public ScrollRect scrollRect;
	public GameObject leftArrow, rightArrow;
	[Range(0.0f, 1.0f)]
	public float horNormPosStep = 0.25f;

	private int _circleStep = 0;

	protected override string GetKey(DailyBonusElement origin)
	{
		return origin.dayId.ToString();
	}

	public void UpdateContainer(DailyBonusData data)
	{
		var lastRewardDay = MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter;
        var currCircle = MonoSingleton<GameController>.Instance.DailyBonus.currentCircle;

        // Special elements take ids from maxDayCount upward, one per set, so their keys stay apart
        // from the regular day ids.
        var specialDayCount = data.maxDayCount;
        var specialDayCounter = 0;
        _circleStep = data.circleStep;

        foreach (var set in data.sets)
		{
			foreach (var bonus in set.bonus)
			{
				var dailyBonusData = new DailyBonusElement()
				{
					dayId = bonus.dayId,
				};

				var element = Add(dailyBonusData);
				// A day counts as passed when its zero-based id is below the counter, is shown
				// one-based, and is drawn as special every circleStep days; for example,
				// circleStep 7 makes id 6 special.
				element.SetDayAndReward(dailyBonusData.dayId < lastRewardDay, dailyBonusData.dayId + 1, bonus.rewards, (bonus.dayId + 1) % data.circleStep == 0);
			}
         
			var specialDayData = new DailyBonusElement()
			{
				dayId = specialDayCount++,
			};
			var specialDayElement = Add(specialDayData, true);
			// A set's special element is passed once counter / circleStep (integer division)
			// exceeds the set's index; for example, counter 15 and step 7 mark the first two. It
			// reuses the set's last day number and that day's rewards.
			specialDayElement.SetDayAndReward(specialDayCounter++ < lastRewardDay/data.circleStep, set.bonus[set.bonus.Count-1].dayId+1, set.bonus[set.bonus.Count - 1].rewards, true);


        }

		// currCircle and circleStep are captured now and applied 0.2 s later.
		InvokeHelper.Invoke(()=>
			SetScrollViewPos(currCircle, data.circleStep), 0.2f
		);

    }

	public void ScrollToCurrent()
	{
		var currCircle = MonoSingleton<GameController>.Instance.DailyBonus.currentCircle;
		SetScrollViewPos(currCircle, _circleStep);
	}

	private void SetScrollViewPos(int currCircle, int circleStep)
	{
        // Maps the circle onto 0..1 over circleStep - 1 steps; for example, step 5 and circle 2
        // give 0.5.
        scrollRect.horizontalNormalizedPosition = currCircle <= 0 ? 0 : (float)currCircle / (circleStep-1);
    }

    public void ClearAllItems()
	{
			Clear();
		}

	/// <summary>
	/// The compound assignment writes the unclamped value first, then the clamped one.
	/// </summary>
	public void MoveScrollRectLeft() => scrollRect.horizontalNormalizedPosition =
		Mathf.Clamp(scrollRect.horizontalNormalizedPosition -= horNormPosStep, 0, 1);

	public void MoveScrollRectRight() => scrollRect.horizontalNormalizedPosition =
		Mathf.Clamp(scrollRect.horizontalNormalizedPosition += horNormPosStep, 0, 1);

	private void CheckForArrowAvailability(float value)
	{
		if (value > 0.99f)
		{
			rightArrow.SetActive(false);
			leftArrow.SetActive(true);
		}
		else if (value < 0.01f)
		{
			rightArrow.SetActive(true);
			leftArrow.SetActive(false);
		}
		else
		{
			rightArrow.SetActive(true);
			leftArrow.SetActive(true);
        }
	}

    /// <summary>
    /// Matches the Vector2 of ScrollRect's value change; only x drives the arrows, which hide
    /// within 0.01 of either end.
    /// </summary>
    public void ScrollRectChanges(Vector2 vec)
	{
		CheckForArrowAvailability(vec.x);
	}
}
