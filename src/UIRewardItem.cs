/*
 * Displays one reward as an icon with an optional amount label, and keeps the BaseReward it shows
 * for later animations and post actions. Several SetReward overloads turn different reward sources
 * into label text. The label is hidden whenever that text is empty. SetTextSide and SetImageSize
 * adjust the layout.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Linq;

public class UIRewardItem : MonoBehaviour
{
	public TMP_Text textElement;
	public RectTransform iconRect;
    public ParticleSystem particles;

	[SerializeField] private GameObject _goParticles;
	[SerializeField] private Transform  _particlesParent;

	[HideInInspector] public BaseReward rewardReference;

    [SerializeField] private Image CurrentImage;

    public void ShowParticles()
	{
		// Only these two fields are checked, and _goParticles is what gets spawned under
		// _particlesParent.
		if(_goParticles != null && _particlesParent != null)
		{
			UnityEngine.Object.Instantiate(_goParticles, _particlesParent);
		}
	}

	public void SetReward(MailRewardBase reward)
	{
		SetText(reward.GetUIText());
	}

    public void SetReward(RewardPart data, bool v)
    {
        SetText(data.GetUIText(data));
    }

    public void SetRewardByData (BaseReward baseReward, bool v)
    {
        rewardReference = baseReward;
        SetText(GetUIText(rewardReference.GetRewardType(), baseReward.GetAmount()));

        // When CurrentImage is assigned, baseReward must be a ShopReward to supply the sprite.
        if (CurrentImage != null)
        {
            CurrentImage.gameObject.SetActive(true);
            Sprite currentSprite = (baseReward as ShopReward).GetUISprite();
            CurrentImage.sprite = currentSprite;
        }
    }

    public void SetReward(RewardData reward)
	{
		SetText(GetUIText(reward.type, reward.amount));

		// The reward reference is rebuilt from the data, so code that reads rewardReference gets a
		// BaseReward created here.
		rewardReference = BaseReward.CreateRewardByRewardData(reward);

		switch (reward.type)
		{
			// Roulette prefabs hold one child per item: all children are hidden, then only the
			// child named by itemId is shown, or none if no name matches.
			case RewardType.RouletteSpin:
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					transform.GetChild(i).gameObject.SetActive(false);
				}

				Transform child = transform.Find(reward.itemId);
				if (child != null)
				{
					child.gameObject.SetActive(true);
				}
			}
				break;
		}
	}

	public void SetReward(BaseReward reward, bool checkTextForX = false)
	{
		// checkTextForX chooses the local amount format over the reward's own text.
		SetText(checkTextForX ? GetUIText(reward.GetRewardType(), reward.GetAmount()) : reward.GetUIText());

		rewardReference = reward;
	}

	/// <summary>
	/// Booster types, recognised by Booster in the type name, show "3X" for amount 3 and other
	/// types show "3"; an amount of 1 or less gives empty text, which SetText turns into a hidden
	/// label.
	/// </summary>
	private string GetUIText(RewardType rewardType, int amount)
	{
		return rewardType.ToString().Contains(nameof(RewardType.Booster))
			? amount > 1 ? $"{amount}X" : string.Empty
			: amount > 1 ? amount.ToString() : string.Empty;
    }
	private void SetText(string rewardText)
	{
		if (!string.IsNullOrEmpty(rewardText))
		{
			textElement.text = rewardText;
			textElement.gameObject.SetActive(true);
		}
		else
		{
			textElement.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Left and Right anchor the label at the middle of that edge, with the pivot on the far side
	/// and 20 units out, so the text grows away from the icon. Top and Bottom both anchor at the
	/// bottom centre and differ only in pivot: Top text rises from that edge, and Bottom text hangs
	/// below it.
	/// </summary>
	public void SetTextSide(TextSide textSide)
	{
		RectTransform textRect = textElement.rectTransform;
		switch (textSide)
		{
			case TextSide.Left:
				textRect.anchorMin = new Vector2(0, 0.5f);
				textRect.anchorMax = new Vector2(0, 0.5f);
				textRect.pivot = new Vector2(1, 0.5f);
				textRect.anchoredPosition = new Vector3(-20, 0, 0);
				textElement.alignment = TextAlignmentOptions.Right;
				break;
			case TextSide.Right:
				textRect.anchorMin = new Vector2(1, 0.5f);
				textRect.anchorMax = new Vector2(1, 0.5f);
				textRect.pivot = new Vector2(0, 0.5f);
				textRect.anchoredPosition = new Vector3(20, 0, 0);
				textElement.alignment = TextAlignmentOptions.Left;
				break;
			case TextSide.Top:
				textRect.anchorMin = new Vector2(0.5f, 0);
				textRect.anchorMax = new Vector2(0.5f, 0);
				textRect.pivot = new Vector2(0.5f, 0);
				textRect.anchoredPosition = Vector3.zero;
				textElement.alignment = TextAlignmentOptions.Center;
				break;
			case TextSide.Bottom:
				textRect.anchorMin = new Vector2(0.5f, 0);
				textRect.anchorMax = new Vector2(0.5f, 0);
				textRect.pivot = new Vector2(0.5f, 1);
				textRect.anchoredPosition = Vector3.zero;
				textElement.alignment = TextAlignmentOptions.Center;
				break;
		}
	}

	public void SetImageSize(Vector2 size)
	{
		iconRect.sizeDelta = size;
	}

	public void PlayParticleEffect()
	{
	}
}
