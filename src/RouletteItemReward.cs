/// <summary>
/// Wraps a roulette item as a reward. The item is found by id once, at construction, and its child
/// reward handles the granting, the post action and the analytics name.
/// </summary>
public class RouletteItemReward : BaseReward
{
	private RouletteItem _item;
	private BaseReward _childReward;

	/// <summary>
	/// The amount is 0 here; the granted amount comes from the child reward.
	/// </summary>
	public RouletteItemReward(string itemId) : base(0, RewardType.RouletteItem)
	{
		ItemId = itemId;

		_item = GetRouletteItem();
		_childReward = _item.CreateChildReward();
	}

	public string ItemId { get; private set; }

    public override string GetUIPrefabName()
	{
		return "rouletteitem";
	}

	public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
	{
		_childReward.ReceiveReward(recieveData);
	}

	/// <summary>
	/// Looks the item up again by id on every call, then requires both its conditions and the child
	/// reward's own check to pass.
	/// </summary>
	public override bool IsReceivableFromRoulette()
	{
		return GetRouletteItem().CheckConditions() && _childReward.IsReceivableFromRoulette();
	}

	/// <summary>
	/// The child's post action runs before the item's quest start.
	/// </summary>
	public override void DoPostAction()
	{
		_childReward.DoPostAction();
		_item.DoPostAction();
	}

	public UnityEngine.Sprite GetUIRouletteSprite()
	{
		return GetRouletteItem().GetUIRouletteSprite();
	}

	RouletteItem GetRouletteItem()
	{
		return ResourceManager.GetRouletteItemsCollections().GetItemById(ItemId);
	}

    public override string GetAnalyticsName()
    {
        return _childReward.GetAnalyticsName();
    }
}
