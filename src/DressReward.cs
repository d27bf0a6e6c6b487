/*
 * Reward that unlocks a character skin by id and records the unlock in analytics. It is receivable
 * from daily challenges and roulette only while the skin exists and is still locked.
 */
using UnityEngine;

public class DressReward : BaseReward
{
    public DressReward(string dressId) : base(1, RewardType.Dress)
    {
        DressId = dressId;
    }
    
    public string DressId { get; private set;}
    
    public override void ReceiveReward(RecieveRewardData recieveData = new RecieveRewardData())
    {
        AnimalSkinCollectionElement animalSkin = MonoSingleton<GameController>.Instance.MagicBox.GetCharacterSkinById(DressId);
        if (animalSkin != null)
        {
            animalSkin.Locked = false;
            MonoSingleton<AnalyticsController>.Instance.TrackChallangeSkinUnlocked(DressId);
        }
        else if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogErrorFormat("Reward is received but Skin id: {0} not found in character", DressId);
        }

        // This runs whether or not the skin was found. In match-3 mode, OpenMagicBox is queued for
        // the next garden load to send a MagicBoxUpdated notification.
        if (MonoSingleton<GameController>.Instance.isMatch3Mode)
        {
            MonoSingleton<GameController>.Instance.AddActionOnGardenLoad(OpenMagicBox);
	    }
    }
    
	public override bool IsReceivableFromDCh()
	{
		AnimalSkinCollectionElement animalSkin = MonoSingleton<GameController>.Instance.MagicBox.GetCharacterSkinById(DressId);
		if (animalSkin == null)
		{
			return false;
		}

		return animalSkin.Locked;
	}
	
	public override bool IsReceivableFromRoulette()
	{
		var animalSkin = MonoSingleton<GameController>.Instance.MagicBox.GetCharacterSkinById(DressId);
		return animalSkin != null && animalSkin.Locked;
	}

	public override string GetUIPrefabName()
	{
		return "dress";
	}

	public override string GetAnalyticsName()
	{
		return $"skin_{DressId}";
	}

	private void OpenMagicBox()
	{
		UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs { eventType = UIEventType.MagicBoxUpdated });
		Debug.LogError("MAGIC BOX HAS BEEN DISABLED");
	}

}
