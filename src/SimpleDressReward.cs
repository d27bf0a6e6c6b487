/*
 * A reward of amount 1 that unlocks a character skin in MagicBox by id. It is receivable from both
 * the daily challenge and the roulette only while that skin exists and is locked.
 */
using UnityEngine;

public class SimpleDressReward : BaseReward
{
    public string DressId { get; private set; }

    public SimpleDressReward(string dressId) : base(1, RewardType.Dress)
    {
        DressId = dressId;
    }

    public override string GetUIPrefabName()
    {
        throw new System.NotImplementedException();
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
    {
      var animalSkinCollectionElement = GameController.Instance.MagicBox.GetCharacterSkinById(DressId);
      if (animalSkinCollectionElement != null)
			{
				// Unlocking also tracks the skin unlock in analytics.
				animalSkinCollectionElement.Locked = false;
				AnalyticsController.Instance.TrackChallangeSkinUnlocked(DressId);

			}
			else if (ResourceManager.GetGeneralSettings().DebugMode)
      {
          Debug.LogErrorFormat("Reward is received but Skin id: {0} not found in character", DressId);
      }
    }

	public override bool IsReceivableFromDCh()
	{
		var animalSkinCollectionElement = GameController.Instance.MagicBox.GetCharacterSkinById(DressId);
		if (animalSkinCollectionElement == null)
			return false;

		return animalSkinCollectionElement.Locked;
	}

	public override bool IsReceivableFromRoulette()
	{
		var animalSkinCollectionElement = GameController.Instance.MagicBox.GetCharacterSkinById(DressId);
		return animalSkinCollectionElement != null && animalSkinCollectionElement.Locked;
	}

	public override string GetAnalyticsName()
    {
        // For DressId "dress1" this gives "skin_dress1".
        return ("skin_" + DressId);
    }

    public override void DoPostAction()
    {
      // Notifies the open windows that the magic box changed, then logs at error level.
      UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
      {
      eventType = UIEventType.MagicBoxUpdated
      });
      Debug.LogError("MAGIC BOX HAS BEEN DISABLED");
    }
}
