/*
 * Base for items shown in the shop or collection: pets, buildings and their skins. Data from the
 * shop config sets the prices and condition lists. The lock state and the buy conditions combine
 * into Status, which drives the preview, reward and purchase checks. A purchase runs through
 * UnlockElementSilent, which records the item with the shop, saves, and refreshes the container,
 * while subclasses supply camera focus, customization and enabling.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CharacterSystem;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Core;
using UnityEngine;
using Core;

public abstract class ShopElement : BaseLockedObject
{
    public ShopElementType shopElementType;
    public string questToStartId;
    public string SkinId;
    public bool visibleInMyShop;

    public bool skinApplied; //флаг указывает, надета ли скин питомца

    public bool IsSale;
    public bool IsNew;

    public List<Price> prices;
    public List<ConditionNode> canBuyConditions;

    public List<EventUnlockerNodeBase> unlockingEvents;

    private List<ConditionNode> _canShowConditions;

    public int SaveId;

    private AssetBundleSprite _sprite;

    protected ShopElement(UIShopElementData shopElementData)
    {
        Id = shopElementData.id;
        SaveId = shopElementData.SaveId;
        ElementName = shopElementData.elementName;

        _sprite = shopElementData.AssetBundleSprite;
        questToStartId = shopElementData.questToStartId;
        IsNew = shopElementData.IsNew;
        IsSale = shopElementData.IsSale;
        shopElementType = shopElementData.shopElementType;
        SkinId = shopElementData.SkinId;

        prices = shopElementData.prices;
        _canShowConditions = shopElementData.canShowConditions;
        canBuyConditions = shopElementData.canBuyConditions;
        unlockingEvents = shopElementData.unlockingEvents;

        // With no events, conditions or prices, nothing can gate the element, so it starts
        // unlocked.
        if (unlockingEvents.Count == 0 && canBuyConditions.Count == 0 && _canShowConditions.Count == 0 && prices.Count == 0)
        {
            Locked = false;
        }
    }

    /// <summary>
    /// True for placeable pets and buildings, false for skins; any other type throws.
    /// </summary>
    public bool IsObject
    {
        get
        {
            switch (shopElementType)
            {
                case ShopElementType.Pet:
                case ShopElementType.Building:
                    return true;
                case ShopElementType.CharacterSkin:
                case ShopElementType.PetSkin:
                case ShopElementType.BuildingSkin:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public Status Status
    {
        get
        {
            // The lock is checked first: an unlocked element is Unlocked whatever its conditions,
            // and a locked one is ConditionMet only when CanBuy holds.
            return !Locked ? Status.Unlocked :
                CanBuy ? Status.ConditionMet : 
                Status.LockedByCondition;
        }
    }

    public bool IsConditionMet()
    {
        return Status.ConditionMet == Status;
    } 
    
    public bool IsUnlocked()
    {
        return Status.Unlocked == Status;
    }

    public bool IsPreviewAvaliable() // можно ли открыть окно для примирки питомцев и скинов
    {
        // Preview opens for an owned element that is enabled, or for a locked but buyable element
        // that has a price.
        return (IsUnlocked() && IsObjectEnabled()) || (IsConditionMet() && IsPurchaseable());
    }

    public bool CanBuy
    {
        get
        {
            // Each condition is refreshed before it is read; an empty list counts as satisfied,
            // since TrueForAll returns true on no items.
            canBuyConditions.ForEach(x => x.Update());
            return canBuyConditions.TrueForAll(x => x.GetState());
        }
    }

    public uint CostCoins
    {
        get
        {
            // Takes the first coin entry, and its int price value is cast to uint.
            var coins = (uint)prices.FirstOrDefault(x => x.currencyType == SoftCurrencyType.Coins).value;
            return coins;
        }
    }

    public uint CostKeys
    {
        get
        {
            var keys = (uint)prices.FirstOrDefault(x => x.currencyType == SoftCurrencyType.Keys).value;
            return keys;
        }
    }

    public Sprite Sprite
    {
        get { return _sprite.GetSource(); }
    }

    public int GetPrice()
    {
        // Reads only the first price entry, so the list must be non-empty; IsPurchaseable checks
        // that.
        return prices[0].value;
    }

    protected abstract void FocusOnTarget(Action targetReachedCallback = null);

    public abstract bool OnIconSkinClick();

    protected abstract void OpenCustomizationForPurchase();

    protected abstract void OpenCustomizationForPreview();

    public virtual void EnableObject(){}
    public virtual void DisableObject(){}

    public abstract bool IsObjectEnabled();

    public void Init()
    {
        switch (shopElementType)
        {
            case ShopElementType.Pet:
                break;
            case ShopElementType.CharacterSkin:
                break;
            case ShopElementType.Building:
                break;
            case ShopElementType.PetSkin:
                // Only pet skins compute skinApplied: it is true when a character with this
                // element's name exists, wears this Id and is enabled.
                if (GameController.Instance.Characters.HasCharacterWithName(ElementName))
                {
                    var character = GameController.Instance.Characters.GetCharacterByName(ElementName);
                    skinApplied = character.GetCurrentCharacterSkin() == Id && character.IsEnabled();
                }
                else skinApplied = false;
                break;
            case ShopElementType.BuildingSkin:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    protected abstract Vector3 GetTargetPosition();

    public bool IsLockedByCondition()
    {
        return Status.LockedByCondition == Status;
    }

    /// <summary>
    /// The window closes before the unlock, and then the camera moves to the target; the callback
    /// is passed through to FocusOnTarget.
    /// </summary>
    public virtual void OnFastPurchase(bool showHud, Action targetReachedCallback = null)
    {
        CloseContainerWindow(showHud);
        UnlockElementSilent();
        FocusOnTarget(targetReachedCallback);
    }

    protected void CloseContainerWindow(bool showHud)
    {
        // Character skins are closed from the wardrobe; all other types are closed from the
        // journal, which also brings the HUD back.
        string currentDialog = IsDress() ? "WardrobeDialog" : "JournalDialog";

        if (currentDialog.Equals("WardrobeDialog"))
        {
            var dialog = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("WardrobeDialog");
            if (dialog != null)
            {
                dialog.Close();
            }
        }
        else
        {
            if (ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(currentDialog) != null)
            {
                ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(currentDialog).Close();
            }
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
        }
    }

    public bool CanShowConditionsSatisfied() // можно ли показать элемент на полке
    {
        _canShowConditions.ForEach(x => x.Update());
        return _canShowConditions.TrueForAll(x => x.GetState());
    }
    
    public bool IsPurchaseable()
    {
        return prices.Count > 0;
    }

    protected static Vector3 CalcTargetPosition(Vector3 pos)
    {
        // In the old scene setup, 2D y maps onto world z with height 0, so (3, 5) becomes (3, 0,
        // 5); otherwise z is 0.
        return ResourceManager.GetSceneSettings().oldSystem
            ? new Vector3(pos.x, 0, pos.y)
            : new Vector3(pos.x, pos.y);
    }

    public bool IsDress()
    {
        return shopElementType == ShopElementType.CharacterSkin;
    }

    public bool CanReceiveAsReward()
    {
        // A reward needs an element that is still locked and whose buy and show conditions both
        // hold.
        return Locked && CanBuy && CanShowConditionsSatisfied();
    }

    /// <summary>
    /// Order matters: Locked is cleared first, so the shop status update, the save and the
    /// container refresh all see the element as owned.
    /// </summary>
    public void UnlockElementSilent()
    {
        Locked = false;
        var myShop = MonoSingleton<GameController>.Instance.MyShop;

        switch (shopElementType)
        {
            case ShopElementType.Pet:
            case ShopElementType.PetSkin:
                myShop.PurchasePet(this);
                // Pet and pet-skin elements must be AnimalCollectionElementBase instances, or this
                // cast throws; the pet's direction is then set to 0 and its AI is switched off.
                var petCollection = (AnimalCollectionElementBase)(object)this;

                petCollection.Character.MovementController.SetDirection(0);
                petCollection.Character.CharacterAI.Enable(false, true);
                
                break;
            case ShopElementType.CharacterSkin:
                myShop.PurchaseSkin(this);
                // Character skins are cast the same way, so they too must derive from
                // AnimalCollectionElementBase.
                var skin = (AnimalCollectionElementBase)(object)this;

                skin.Character.MovementController.SetDirection(0);
                skin.Character.CharacterAI.Enable(false, true);
                
                break;
            case ShopElementType.Building:
            case ShopElementType.BuildingSkin:
                myShop.PurchaseBuilding(this);
                // Buildings are recorded with the shop and then disabled through the subclass
                // hook.
                DisableObject();
                break;
        }


        myShop.UpdateStatus();

        // Saves all storage before the collection container's display is refreshed.
        MonoSingleton<StorageController>.Instance.SaveAll(false);
        myShop.collectionContainer.UpdateContainer();
    }
    public virtual void OnCutSceneComplete() { }

}
