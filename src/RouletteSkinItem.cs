/*
 * A roulette item asset for a character skin, loading its sprite from CharacterSkins and creating
 * a SimpleDressReward for the same skin id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteItem", menuName = "Scriptable Objects/Roulette Item/Skin")]
public class RouletteSkinItem : RouletteItem
{
    public string SkinId
	{
		get
		{
			return this._skinId;
		}
	}

	public override Sprite GetUIRouletteSprite()
    {
      return AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "CharacterSkins", _skinId);
    }

    public override BaseReward CreateChildReward()
    {
      return new SimpleDressReward(this._skinId);
    }

    /// <summary>
    /// After the reward is handled, this logs at error level, tells the active windows that the
    /// magic box changed, forces the GameUI window to open the magic box, and only then runs the
    /// base post action.
    /// </summary>
    public override void DoPostAction()
    {
      Debug.LogError("Open magic box from roulette skin item " + _skinId);
      UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
      {
      eventType = UIEventType.MagicBoxUpdated
      });
      UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ForceOpenMagicBox();
      base.DoPostAction();
    }

    [Header("Skin:")]
	[SerializeField]
	private string _skinId;
}
