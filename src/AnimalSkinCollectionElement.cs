/*
 * A shop collection entry for a character or pet skin. It handles icon clicks, opens purchase
 * customization and reports whether the item is enabled, all through the game controller's magic
 * box.
 */
using UnityEngine;

public class AnimalSkinCollectionElement : AnimalCollectionElementBase
{
	public AnimalSkinCollectionElement(UIShopElementData shopElementData)
		: base(shopElementData)
	{
	}

	/// <summary>
	/// Returns true only when an owned skin replaces a different active skin whose shop element was
	/// found and marked not applied. A locked skin returns false, focuses the camera and opens
	/// purchase customization once focusing finishes.
	/// </summary>
	public override bool OnIconSkinClick()
	{
		if (!IsPreviewAvaliable())
		{
			return false;
		}
		if (Locked)
		{
			CloseContainerWindow(false);
			FocusOnTarget(delegate
			{
				OpenCustomizationForPurchase();
			});
			return false;
		}
		bool result = false;
		if (Character.CheckCharacterSkin(SkinId))
		{
			if (Character.GetActiveSkinName() != SkinId)
			{
				ShopElement shopElementById = MonoSingleton<GameController>.Instance.MagicBox.GetShopElementById(Character.GetActiveSkinName());
				if (shopElementById != null)
				{
					shopElementById.skinApplied = false;
					result = true;
				}
			}
			Character.SetCharacterSkin(SkinId);
		}
		FocusOnTarget(null);
		CloseContainerWindow();
		return result;
	}

	protected override void OpenCustomizationForPreview()
	{
		Debug.LogError("not implemented");
	}

	public override void OnCutSceneComplete()
	{
		// Hands control back to the character AI once the cutscene ends.
		base.OnCutSceneComplete();
		base.Character.CharacterAI.Enable(true);
	}

	protected override void OpenCustomizationForPurchase()
	{
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCustomizePetWindowForPurchase(delegate
		{
		}, false, null, GetCharacterSkinById());
	}

	private AnimalSkinCollectionElement GetCharacterSkinById()
	{
		// Character skins and pet skins are looked up in separate magic box collections.
		if (shopElementType == ShopElementType.CharacterSkin)
		{
			return MonoSingleton<GameController>.Instance.MagicBox.GetCharacterSkinById(SkinId);
		}
		return MonoSingleton<GameController>.Instance.MagicBox.GetPetSkinById(SkinId);
	}

	public override bool IsObjectEnabled()
	{
		ShopElement objectLotByName = MonoSingleton<GameController>.Instance.MagicBox.GetObjectLotByName(base.ElementName);
		// A missing lot is logged and treated as enabled.
		if (objectLotByName == null)
		{
			Debug.LogError("shouldn't be null");
			return true;
		}
		return objectLotByName.IsObjectEnabled();
	}
}
