/*
 * Serialized save block that holds the shop collection list, an open level and a bit field of
 * first-use shop steps, each stored under a short key. UpdateBlock rebuilds the collection list
 * from the game's current shop elements, and the flag helpers test and set bits in FUEShopStep,
 * which is stored as a plain int.
 */
using System.Collections.Generic;
using GameDevWare.Serialization;

[TypeSerializer(typeof(MagicBoxBlockSerializer))]
public class CollectionBlock
{
	/// <summary>
	/// Each value is a single bit, so steps combine with OR; None evaluates to zero and All sets
	/// every bit except the sign bit.
	/// </summary>
	public enum FUEsShopStep{
		None = (0x1<<0 >> 1),
		FirstEnable = (0x1<<0),
		OpenTab = (0x1<<1),
		BuyElement = (0x1<<2),

		All = (int.MaxValue)
	};

	[ExtendedDataMember("col", null, DataMemberSerializationOptions.Compact)]
	public List<CollectionItemSave> CollectionItemSave
	{
		get;
		set;
	}
	[ExtendedDataMember("msol", null, DataMemberSerializationOptions.Compact)]
	public int MyShopOpenLevel
	{
		get;
		set;
	}

	
	[ExtendedDataMember("fue", null, DataMemberSerializationOptions.Compact)]
	public int FUEShopStep
	{
		get;
		set;
	}

	public void UpdateBlock()
	{
		UpdateMyShop();
	}

	/// <summary>
	/// Passes only if every bit of required is set and every bit of absent is clear. For example,
	/// with flags 3, required OpenTab and absent BuyElement passes, while absent FirstEnable fails.
	/// Both parameters default to None, which always passes.
	/// </summary>
	public bool CheckFUEShopFlags(FUEsShopStep required = FUEsShopStep.None, FUEsShopStep absent = FUEsShopStep.None)
	{
		var currentFlags = (FUEsShopStep) FUEShopStep;
        if ((currentFlags & required) != required)
		{
			return false;
		}

        if ((~(int)currentFlags & (int)absent) != (int)absent)
		{
			return false;
		}
		return true;
	}

	public void AddFUEShopFlag(FUEsShopStep add)
	{
		var currentFlags = (FUEsShopStep) FUEShopStep;
		FUEShopStep = (int) (currentFlags | add);
	}

	void UpdateMyShop()
	{
		// Replaces all entries rather than merging, so the list must already exist and ends with
		// one entry per shop element.
		CollectionItemSave.Clear();
		foreach (ShopElement item in MonoSingleton<GameController>.Instance.MagicBox.GetAllShopElements())
		{
			CollectionItemSave save = new CollectionItemSave()
			{
				SaveId = item.SaveId,
				IsAvailable = item.Available,
				Locked = item.Locked
			};
			CollectionItemSave.Add(save);
		}
	}
}
