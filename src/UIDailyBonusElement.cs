/*
 * Draws one daily bonus cell: a normal or special frame, a passed or open state with a check mark,
 * a day label, and one icon per reward loaded from the RewardPrefabs resources.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;

public class UIDailyBonusElement : UIObject<DailyBonusElement> 
{
	[SerializeField] private GameObject day;
    [SerializeField] private GameObject passedDay;
    [SerializeField] private GameObject specialDay;
    [SerializeField] private GameObject specialPassedDay;

    [SerializeField] private DOTweenAnimation checkMark;
    [SerializeField] private DOTweenAnimation specialCheckMark;
    public TextMeshProUGUI dayText;
    public RectTransform rewardsRoot;

    public void SetDayAndReward(bool status, int dayId, List<RewardData> rewards, bool isSpecialDay = false)
    {
        // dayId here is the one-based day, so this is true when it equals the counter; for
        // example, counter 3 makes the cell shown as day 3 (zero-based id 2) today.
        var isCurrentDay = dayId-1 == MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter-1;

        if (isSpecialDay)
        {
            specialDay.SetActive(!status);
            specialPassedDay.SetActive(status);
            specialCheckMark.gameObject.SetActive(status);

            // Only a passed current day replays its check mark, scaled up from zero by the DOTween
            // animation with id "start".
            if (isCurrentDay)
            {
                if (status)
                {
                    specialCheckMark.transform.localScale = Vector3.zero;
                    specialCheckMark.DORestartById("start");
                }
            }
        }
        else
        {
            day.SetActive(!status);
            passedDay.SetActive(status);
            checkMark.gameObject.SetActive(status);

            if (isCurrentDay)
            {
                if (status)
                {
                    checkMark.transform.localScale = Vector3.zero;
                    checkMark.DORestartById("start");
                }
            }
        }

        // The current cell shows the DailyBonus.Today text instead of a number; the others format
        // DailyBonus.Day with the day number, both with Journal as the second argument.
        if (!isCurrentDay)
        {
	        dayText.text = string.Format(Language.Get(
			                "DailyBonus.Day",
			                "Journal"),
		                dayId);
        }
        else
        {
	        dayText.text = Language.Get(
		        "DailyBonus.Today",
		        "Journal");
        }

        // Icons are appended on each call, so a second call on the same cell adds a second set.
        foreach (var reward in rewards)
        {
	        var reward1 = reward;
            // The prefab name is the reward type name with Booster removed, so BoosterSwap loads
            // Swap; a missing prefab skips that reward.
            var resourceName = reward1.type.ToString().Replace(nameof(RewardType.Booster), string.Empty);
            var uiReward = ResourceManager.GetResource<GameObject>(nameof(ResourcesFoldersEnum.RewardPrefabs), resourceName);
            if (uiReward != null)
            {
	            var uiRewardItem = UnityEngine.Object.Instantiate(uiReward).GetComponent<UIRewardItem>();
	            uiRewardItem.SetReward(reward1);
	            uiRewardItem.transform.SetParent(rewardsRoot, false);
            }
        }
    }
}
