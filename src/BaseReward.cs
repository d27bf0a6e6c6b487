/*
 * Forms the base for every reward kind: it stores an amount and a RewardType, and subclasses
 * define how the reward is granted, which UI prefab shows it and how analytics name it. The static
 * factories turn type data into concrete rewards. The virtual members supply defaults that
 * subclasses may override, such as a zero coin value and being receivable from the roulette.
 */
using System.Xml;
using UnityEngine;
public abstract class BaseReward
{
	protected int _amount;
	protected RewardType _rewardType;

	/// <summary>
	/// A reward built without arguments defaults to zero coins.
	/// </summary>
	public BaseReward()
		: this(0, RewardType.Coins)
	{
	}


	public BaseReward(int amount, RewardType rewardType)
	{
		_amount = amount;
		_rewardType = rewardType;
	}

	public override string ToString()
	{
		return "BaseReward";
	}

	public int GetAmount()
	{
        return _amount;
    }

	public RewardType GetRewardType()
	{
		return _rewardType;
	}

	public virtual int GetCoinsValue()
	{
		return 0;
	}


	public virtual int GetReceivedCoinsValue()
	{
		return 0;
	}


#region abstarct
	public abstract void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData));

	public abstract string GetUIPrefabName();

	public abstract string GetAnalyticsName();

#endregion


	public virtual bool IsReceivableFromRoulette()
	{
		return true;
	}


	public virtual void DoPostAction() { }


	/// <summary>
	/// objName and additionalField are used only by the animal, dress, pet skin, building progress
	/// and building customization types. Any type not listed here, including the item-id types,
	/// falls back to a coins reward of amount.
	/// </summary>
	public static BaseReward CreateRewardByType(RewardType rewardType, int amount, string objName = null, string additionalField = null)
	{
		switch (rewardType) {
			case RewardType.Coins:
				return new CoinsReward (amount);
			case RewardType.BoosterBroom:
				return new BoosterReward (BoosterType.Broom, rewardType, amount);
			case RewardType.BoosterDoubleIcecream:
				return new BoosterReward (BoosterType.DoubleIcecream, rewardType, amount);
			case RewardType.BoosterMixAndDouble:
				return new BoosterReward (BoosterType.MixAndDouble, rewardType, amount);
			case RewardType.BoosterTripleAndDouble:
				return new BoosterReward (BoosterType.TripleAndDouble, rewardType, amount);
			case RewardType.BoosterSwap:
				return new BoosterReward (BoosterType.Swap, rewardType, amount);
			case RewardType.BoosterIcecreamBox:
				return new BoosterReward (BoosterType.IcecreamBox, rewardType, amount);
			case RewardType.BoosterDeprecated:
				return new BoosterReward (BoosterType.Deprecated, rewardType, amount);
			case RewardType.LivesRefill:
				return new LivesRefillReward (amount);	
			case RewardType.OneLiveRefill:
				return new OneLiveRefillReward (amount);
			case RewardType.RandomCoins:
				return new RandomCoinsReward (amount);	
			case RewardType.InfiniteLives:
				return new InfiniteLivesReward ( amount);
			case RewardType.Keys:
				return new KeysReward (amount);
			case RewardType.Frendies:
				return new FrendiesReward (amount);
			case RewardType.Animal:
				return new AnimalReward(objName);
			case RewardType.Dress:
				return new SimpleDressReward(additionalField);
			case RewardType.PetSkin:
				return new PetSkinReward(objName, additionalField);
			case RewardType.BuildingProgress:
				return new BuildingProgressReward(objName, additionalField);
			case RewardType.BuildingCustomization:
				return new SimpleCustomizationReward(objName, additionalField);
			default:
				return new CoinsReward(amount);
		}
	}
	public static BaseReward CreateRewardByRewardData(RewardData rd)
	{
		// Roulette spins, roulette items and shop items are keyed by itemId. Every other type goes
		// through CreateRewardByType with only type and amount, so name-based rewards get null
		// names here.
		switch (rd.type) {
		case RewardType.RouletteSpin:
			return new RouletteSpinReward(rd.itemId);
		case RewardType.RouletteItem:
			return new RouletteItemReward(rd.itemId);
		case RewardType.ShopItem:
			return new ShopReward(rd.itemId);	
		}
		return CreateRewardByType(rd.type, rd.amount);
	}

	public virtual string GetUIPrefabNameSpecialOffers()
	{
		return this.GetUIPrefabName();
	}

	public virtual string GetUIText()
	{
		// An amount of 1 or less shows no number: 1 gives an empty string, and 5 gives "5".
		return _amount <= 1 ? string.Empty : _amount.ToString();
	}

	public virtual bool ReadAdditionalParamsFromXml(XmlReader subtree)
	{
		return true;
	}


	public virtual bool IsReceivableFromDCh()
	{
		return true;
	}

	public virtual string GetUITextForFriendInvitation()
	{
		return GetUIText();
	}


	public virtual string GetFullAnalyticsName()
	{
		// The amount is appended only when positive: analytics name N with amount 50 gives N_50,
		// while amount 0 gives just N.
		return _amount > 0 ? string.Format("{0}_{1}", GetAnalyticsName(), _amount) : GetAnalyticsName();
	}


	public virtual SocialShareData GetSocialShareData()
	{
		return SocialShareData.NOT_SHAREABLE;
	}
}
