/*
 * Builds one reward item for each mail reward, with a plus separator between neighbours, inside a
 * layout group. Each call replaces whatever an earlier mail created.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMultiRewardPopup : UIBaseMailPopup
{
	public UIAdvancedLayoutGroup layourGroup;

	private List<UIRewardItem> _rewardItems = new List<UIRewardItem>();

	private List<GameObject> _plusItems = new List<GameObject>();

	protected override void SetMail(Mail mail)
	{
		base.SetMail(mail);
		foreach (UIRewardItem rewardItem in _rewardItems)
		{
			Object.Destroy(rewardItem.gameObject);
		}
		_rewardItems.Clear();
		foreach (GameObject plusItem in _plusItems)
		{
			Object.Destroy(plusItem);
		}
		_plusItems.Clear();
		int num = 0;
		// Ends up at the item of the last coins reward, or stays null when the mail has none.
		startPointOfCoinAnim = null;
		foreach (MailRewardBase reward in mail.Rewards)
		{
			// A separator comes before every reward but the first, so three rewards give two plus
			// items.
			if (num != 0)
			{
				GameObject original = ResourceManager.GetResource<GameObject>("RewardPrefabs", "DayCompletePlus");
				GameObject gameObject = Object.Instantiate(original);
				gameObject.transform.SetParent(layourGroup.transform, false);
				_plusItems.Add(gameObject);
			}
			// Each reward picks its own prefab by the name it reports.
			UIRewardItem uIRewardItem = Object.Instantiate(ResourceManager.GetResource<GameObject>("RewardPrefabs", reward.GetUIPrefabName())).GetComponent<UIRewardItem>();
			uIRewardItem.SetReward(reward);
			uIRewardItem.transform.SetParent(layourGroup.transform, false);
			if (reward is CoinsMailReward)
			{
				startPointOfCoinAnim = uIRewardItem.GetComponent<RectTransform>();
			}
			_rewardItems.Add(uIRewardItem);
			num++;
		}
		layourGroup.RebuildLayout();
	}
}
