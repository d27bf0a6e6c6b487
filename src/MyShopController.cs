/*
 * Manages the shop: which elements are visible and affordable, purchases with coins or keys, and
 * unlocking of bought elements. Visibility and affordability are recomputed on game start, reset,
 * entering GardenScene and LocationAssetsLoaded. Each refresh is compared with a snapshot taken on
 * the first refresh, and the "Shop" notifier is marked unviewed on any difference. A coin or key
 * purchase goes through a confirmation dialog, or through a bank or match-3 prompt when funds are
 * short. Unlocking enables the scene object, starts an attached quest cutscene and opens a
 * fullscreen effect.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Match3Engine;
using UnityEngine;
using ActionManager = Assets.Scripts.Cutscene.ActionManager;

public class MyShopController : IGameUnit
{
    /// <summary>
    /// Number of elements currently visible in the shop. It is rebuilt by counting each element in
    /// UpdateShopElementsStatus and subtracting one for each element CanShowInMyShop hides.
    /// </summary>
    private uint _showedItemsCount;

    /// <summary>
    /// Snapshot of canBuy and visibility per element key, used to detect changes between refreshes.
    /// </summary>
    private Dictionary<string, ShopStatus> shopElementsStatus;

    public uint GetShowedItemsCount
    {
        get { return _showedItemsCount; }
    }

    public void OnGameReset()
    {
        UpdateStatus();
    }

    public void OnGameStart()
    {
        UpdateStatus();
    }

    public void UpdateStatus()
    {
        UpdateShopElementsStatus(GameController.Instance.MagicBox.GetAllShopElementsDict());
    }

    public void OnLevelChanged(string levelName)
    {
        // Only the garden scene triggers a refresh; other levels leave the status untouched.
        if ("GardenScene".Equals(levelName))
        {
            UpdateStatus();
        }
    }

    public void OnGameEvent(GameEventArgs args)
    {
        switch (args.eventType)
        {
            case GameEventType.LocationAssetsLoaded:
                UpdateStatus();
                break;
        }
    }

    #region Public Methods
    /// <summary>
    /// Updates visity in myShop and Cans Buy status
    /// </summary>
    public void UpdateShopElementsStatus(Dictionary<string, ShopElement> items)
    {
        // The dictionary is built on the first call only, so the count check below fills the
        // snapshot once and later calls compare against it.
        if (shopElementsStatus == null)
            shopElementsStatus = new Dictionary<string, ShopStatus>();
        // The count restarts at zero on every refresh. For example, 10 elements with 3 hidden end
        // at 10 - 3 = 7.
        _showedItemsCount = 0;

        foreach (var shopElement in items.Values)
        {
            _showedItemsCount++;
            // CanShowInMyShop also lowers _showedItemsCount for hidden elements, so it must be
            // called once per element in this loop.
            shopElement.visibleInMyShop = CanShowInMyShop(shopElement);
        }

        // On the first refresh the snapshot is filled from the values just computed, so the
        // comparison below finds no change that time.
        if (shopElementsStatus.Count < 1)
        {
            foreach (var shopElement in items)
            {
                shopElementsStatus.Add(shopElement.Key,
                    new ShopStatus(shopElement.Value.CanBuy, shopElement.Value.visibleInMyShop));
            }
        }

        // Any change in visibility or affordability since the snapshot marks the shop notifier as
        // not viewed.
        if (CheckForChahges(items))
            GameController.Instance.UINotifications.SetViewedNotifier("Shop", false);
    }

    /// <summary>
    /// Returns true if any element in the snapshot changed visibility or CanBuy, and writes the new
    /// values into the snapshot so the same change is reported only once. Keys missing from the
    /// snapshot are ignored, so elements added after the first refresh are never tracked.
    /// </summary>
    private bool CheckForChahges(Dictionary<string, ShopElement> items)
    {
        bool result = false;
        //check visibility changes
        foreach (var item in items)
        {
            if (shopElementsStatus.ContainsKey(item.Key))
            {
                ShopStatus status = shopElementsStatus[item.Key];
                if (status.visibleInMyShop != item.Value.visibleInMyShop)
                {
                    // The snapshot entry is re-read rather than taken from the local copy, so that
                    // a canBuy change written below is not lost.
                    shopElementsStatus[item.Key] = new ShopStatus(shopElementsStatus[item.Key].canBuy, item.Value.visibleInMyShop);
                    result = true;
                }
                if (status.canBuy != item.Value.CanBuy)
                {
                    shopElementsStatus[item.Key] = new ShopStatus(item.Value.CanBuy, shopElementsStatus[item.Key].visibleInMyShop);
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Visible only if the element's own show conditions pass and, for character or pet skins, the
    /// named character exists. Each false result decrements _showedItemsCount, so calling this
    /// outside the refresh loop also changes that count.
    /// </summary>
    public bool CanShowInMyShop(ShopElement shopElement)
    {
        bool result = true;
        result = shopElement.CanShowConditionsSatisfied();
        if (result == false)
        {
            _showedItemsCount--;
            return result;
        }

        if (shopElement.shopElementType == ShopElementType.CharacterSkin
            || shopElement.shopElementType == ShopElementType.PetSkin)
        {
            result = CheckSkin(shopElement);
            if (result == false)
            {
                _showedItemsCount--;
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// A skin counts as showable only when GetCharacterByName finds a character under the element's
    /// ElementName.
    /// </summary>
    private bool CheckSkin(ShopElement shopElement)
    {
        var character = GameController.Instance.Characters.GetCharacterByName(shopElement.ElementName);
        if (character == null)
        {
            return false;
        }
        return true;
    }

    private bool CheckPlantSeed(ShopElement shopElement)
    {
        if (shopElement.Locked == true)
        {
            PlantElement plantElement = GameController.Instance.MagicBox.GetPlantElementByName(shopElement.ElementName);
            if (plantElement != null)
            {
                int seedCount = 0;
                // The seed count is the last character of the element Id parsed as a digit; it
                // stays 0 if that character is not a digit.
                int.TryParse(shopElement.Id[shopElement.Id.Length - 1].ToString(), out seedCount);
                return !plantElement.Locked && seedCount == plantElement.CurrentSeedCount;
            }
            else
            {
                Debug.LogError("Can't find plant: shopElementName - " + shopElement.ElementName);
                return false;
            }
        }
        return false;
    }

    public void TryUnlockElementWithCoinsWithConfirmation(ShopElement shopElement)
    {
        // CostCoins is cast to int. A negative cost is treated as unaffordable, and a cost of 0 is
        // always affordable.
        int cost = (int)shopElement.CostCoins;
        bool purchaseStatus = cost >= 0 && cost <= Assets.Scripts.Core.StorageController.Instance.Progress.Coins;
        PurchaseShopElement(shopElement, purchaseStatus, true);
    }

    /// <summary>
    /// Buys and unlocks at once with no confirmation dialog when coins suffice, and returns true.
    /// Otherwise it opens the bank offers without hiding the HUD and returns false.
    /// </summary>
    public bool TryUnlockElementFromCustomization(ShopElement shopElement)
    {
        if (HasEnoughtMoney(shopElement))
        {
            GameController.Instance.MyShop.BuyByCoins(shopElement);
            GameController.Instance.MyShop.UnlockElement(shopElement);
            if (AnalyticsController.HasInstance)
            {
                var sourceParam = new SourceParameters() { sourceId = "collections", sourceTypeId = "none" };
                AnalyticsController.Instance.TrackCustomizeLocation(shopElement, sourceParam, (int)shopElement.CostCoins);
            }
            
            return true;
        }
        
        ShowBankOffersPopUp(shopElement, false);
        
        return false;
    }

    public bool HasEnoughtMoney(ShopElement shopElement)
    {
        int cost = (int) shopElement.CostCoins;
        bool purchaseStatus = cost >= 0 && cost <= Assets.Scripts.Core.StorageController.Instance.Progress.Coins;
        return purchaseStatus;
    }

    /// <summary>
    /// Keys are checked against the Stars progress value, and no lower bound is applied to the
    /// cost.
    /// </summary>
    public void TryUnlockElementWithKeysWithConfirmation(ShopElement shopElement)
    {
        int cost = (int)shopElement.CostKeys;
        bool purchaseStatus = Assets.Scripts.Core.StorageController.Instance.Progress.Stars >= cost;
        PurchaseShopElement(shopElement, purchaseStatus, false);
    }

    public void BuyByCoins(ShopElement shopElement)
    {
        // The amount spent comes from the first price entry, not from CostCoins.
        int costCoins = shopElement.prices[0].value;

        bool isCoinSpent = GameController.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(costCoins);
        
        // Analytics are sent only if the coins were actually spent.
        if (isCoinSpent && AnalyticsController.HasInstance)
        {
            ShopParams param = new ShopParams()
            {
                itemId = shopElement.Id,
                currencyParams = new CurrencyParams()
                {
                    amount = costCoins,
                    currencyName = "coins"
                },
                itemType = shopElement.shopElementType,
            };
            AnalyticsController.Instance.TrackShopPurchase(param);
            AnalyticsController.Instance.TrackCoinsSpent(costCoins, shopElement.Id, 
                "shop", AnalyticsUtils.GetCategoryString(param.itemType));
        }
    }

    public void BuyByStars(ShopElement shopElement)
    {
        int costKeys = (int)shopElement.CostKeys;

        // Analytics below are sent only if the stars were actually subtracted.
        bool isStarsSpent = GameController.Instance.CurrencyGetter.FindForKeys().TrySubstractStars(costKeys);

        if (isStarsSpent && AnalyticsController.HasInstance)
        {
            ShopParams param = new ShopParams()
            {
                itemId = shopElement.Id,
                currencyParams = new CurrencyParams()
                {
                    amount = costKeys,
                    currencyName = "keys"
                },
                itemType = shopElement.shopElementType,
            };
            AnalyticsController.Instance.TrackShopPurchase(param);
        }
    }


    #endregion

    #region Private Methods

    /// <summary>
    /// Start purchased state with confirm window or 
    /// ShowMatch3PopUpWindow when not enought money
    /// </summary>
    private void PurchaseShopElement(ShopElement shopElement, bool purchasedStatus, bool bycoins)
    {
        //if not enought money
        if (purchasedStatus == false)
        {
            // Short on coins leads to the bank offers; short on keys leads to the match-3 start
            // window instead.
            if (bycoins == true)
            {
                ShowBankOffersPopUp(shopElement, false);
            }
            else
            {
                ShowMatch3PopUp();
            }
        }
        else
        {
            // The element and the currency flag are passed to the confirmation dialog. Accepting
            // it closes every open dialog.
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("ConfirmPurchaseDialog", (res) =>
            {
               if(res.CallbackType == PopupCallbackType.Accepted)
                    ManagerLocator.Get<IDialogManager>().CloseAllOpenedDialogs(null);
            }, shopElement, bycoins);
        }
    }

    /// <summary>
    /// Opens the bank popup on its offers tab and tags the source with the element id. With hideUI
    /// true (the default), the HUD is hidden until the popup closes.
    /// </summary>
    public void ShowBankOffersPopUp(ShopElement shopElement, bool hideUI = true)
    {
        UIBankPopup bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        bankPopup.OpenPopup(x => { });
        bankPopup.OnOffersTabClick();
        bankPopup.SetSource("default", "shop", shopElement.Id);
        if (hideUI)
            bankPopup.HideHUDAndShowOnClose();
    }

    private void ShowMatch3PopUp()
    {
        var jDialog = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
        // The journal dialog is closed before the match-3 start window is shown.
        jDialog.Close();
        LevelLoadController.DisableEvent();
        GameController.Instance.CurrentMatch3Getter.ShowStartWindow();
    }


    #endregion

    #region Shop

    /// <summary>
    /// Resolves the shop container through the journal dialog each time it is read.
    /// </summary>
    public UIShopContainer collectionContainer
    {
        get
        {
            var dialog = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
            return dialog.shopContainer;
        }
    }
    #endregion
    #region Unlock Shop Element by id

    /// <summary>
    /// Fast purchase element
    /// </summary>
    public void UnlockLotComplete(string lotId)
    {
        var element = GameController.Instance.MagicBox.GetShopElementById(lotId);
        // Runs the element's fast purchase, then completes the unlock (object, quest, effect) in
        // its callback.
        element.OnFastPurchase(false, (() => { UnlockElementComplete(element); }));
    }

    public void UnlockLotSilent(string lotId)
    {
        // Unlocks the element with no object enabling, quest or effect.
        var shopElement = GameController.Instance.MagicBox.GetShopElementById(lotId);
        shopElement.UnlockElementSilent();
    }
    #endregion

    #region UnlockElement

    /// <summary>
    /// Unlock element silently and complete its unlock
    /// </summary>
    public void UnlockElement(ShopElement shopElement)
    {
        shopElement.UnlockElementSilent();
        UnlockElementComplete(shopElement);
    }

    /// <summary>
    /// Check shopElementType and enable unlocked object
    /// </summary>
    public void UnlockElementComplete(ShopElement shopElement)
    {
        // Pets, pet skins, buildings and building skins enable their scene object. Character
        // skins, and any type not listed, enable nothing.
        switch (shopElement.shopElementType)
        {
            case ShopElementType.Pet:
            case ShopElementType.PetSkin:
                shopElement.EnableObject();
                break;
            case ShopElementType.CharacterSkin:
                break;
            case ShopElementType.Building:
            case ShopElementType.BuildingSkin:
                shopElement.EnableObject();
                break;
        }

        StartQuestWhenPurchased(shopElement);
        // The fullscreen effect dialog opens even when the element starts no quest.
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("FullscreenEffectDialog", null);
    }

    /// <summary>
    /// Make pet visible
    /// </summary>
    public void PurchasePet(ShopElement shopElement)
    {
        AnimalCollectionElement animalCollectionElement = GameController.Instance.MagicBox.GetPetAnimalByName(shopElement.ElementName);
        GameController.Instance.MyPets.UnlockPetAndCreateCharacter(animalCollectionElement);
        // The pet skin is unlocked, and then applied to the character that
        // UnlockPetAndCreateCharacter created.
        GameController.Instance.MagicBox.GetPetSkinById(shopElement.SkinId).Locked = false;
        animalCollectionElement.Character.SetCharacterSkin(shopElement.SkinId);
    }

    /// <summary>
    /// Set skin on character
    /// </summary>
    public void PurchaseSkin(ShopElement shopElement)
    {
        if (shopElement != null)
        {
            shopElement.Locked = false;
            var character = GameController.Instance.Characters.GetCharacterByName(shopElement.ElementName);
            // The character is looked up by ElementName and is not null-checked here.
            character.SetCharacterSkin(shopElement.SkinId);
        }
    }

    /// <summary>
    /// Changes building and saves it current state
    /// </summary>
    public void PurchaseBuilding(ShopElement shopElement)
    {
        var building = GameController.Instance.Locations.GetBuildingByName(shopElement.ElementName);
        string skinName = shopElement.SkinId;

        // Nothing happens without a matching building or a skin id.
        if (building == null || string.IsNullOrEmpty(skinName)) 
            return;

        if (shopElement.shopElementType == ShopElementType.Building ||
            shopElement.shopElementType == ShopElementType.BuildingSkin)
        {
            // The building is made customizeable before its skin options are read and marked
            // purchased.
            building.MakeCustomizeable();
            if (building.SkinOptions.ContainsKey(skinName))
            {
                building.SkinOptions[skinName].Purchased = true;
            }
            else
            {
                // If the skin id is not one of the building's options, the error is logged and the
                // customization is not updated.
                Debug.LogError("there is no skin with this id for building");
                return;
            }
            building.TryUpdateCustomization(skinName);
        }
    }

    /// <summary>
    /// Apply building skin to gameObject 
    /// </summary>
    public void ApplyBuildingSkin(ShopElement buildingSkinLot)
    {
        var building = GameController.Instance.Locations.GetBuildingByName(buildingSkinLot.ElementName);
        building.GetFreeCustomization(buildingSkinLot.SkinId);
    }

    /// <summary>
    /// Set PlantSeeds to plantation 
    /// </summary>
    private void PurchasePlantSeed(ShopElement shopElement)
    {
        var controller = GameController.Instance.Plantation;
        // The seed level is raised first, so the growing state applied next covers the added
        // plant.
        controller.AddSeedToPlantation(shopElement.ElementName);
        controller.ChangePlantsGrowingState(GameController.Instance.MagicBox.GetPlantElementByName(shopElement.ElementName)
            , controller.GetPlantationById(shopElement.ElementName));
    }

    private void StartQuestWhenPurchased(ShopElement shopElement)
    {
        // Only elements with a quest id start a cutscene.
        if (!string.IsNullOrEmpty(shopElement.questToStartId))
        {
            ActionManager.Instance.TryPlayCutscene(shopElement.questToStartId,  quest =>
            {
                // When the cutscene completes, progress is saved before the element is notified
                // and the "dc_shop_step3" onboarding step is tried.
                Assets.Scripts.Core.StorageController.Instance.SaveAll();
                shopElement.OnCutSceneComplete();
                var fue = GameController.Instance.FUE;
                fue.TryShowFUEConditionsByName("dc_shop_step3");
            });
        }
    }

    
    #endregion

    #region Unlock Skin

    /// <summary>
    /// Marks which skin of the named building is applied, by setting skinApplied only on the entry
    /// whose SkinId matches skinName. The entry with an empty SkinId is the favourite entry; it
    /// takes over the matched skin's sprite. For example, choosing skin "b" copies b's SpriteName
    /// onto the favourite entry and clears skinApplied on "a". If several entries have an empty
    /// SkinId, the last one found is used.
    /// </summary>
    public void ApplyBuildingSkin(string buidingName, string skinName)
    {
        //Find previous Favourite skin
        string spriteName = null;
        ShopElement prevFavouriteSkin = null;
        var shopElements = GameController.Instance.MagicBox.GetAllShopElements();
        foreach (var shopElement in shopElements)
        {
            if (shopElement.shopElementType != ShopElementType.BuildingSkin || shopElement.ElementName != buidingName)
                continue;
            if (string.IsNullOrEmpty(shopElement.SkinId))
            {
                prevFavouriteSkin = shopElement;
                continue;
            }

            if (shopElement.SkinId == skinName)
            {
                shopElement.skinApplied = true;
                spriteName = shopElement.SpriteName;
            }
            else
            {
                shopElement.skinApplied = false;
            }
        }
        if (prevFavouriteSkin != null && spriteName != null)
        {
            prevFavouriteSkin.SpriteName = spriteName;
        }

        // The shop container is refreshed only when a matching skin was found.
        if (spriteName != null)
        {
            collectionContainer.UpdateContainer();
        }
    }

    #endregion
    
    /// <summary>
    /// Per-element snapshot of visibility and affordability that CheckForChahges compares against.
    /// </summary>
    private struct ShopStatus
    {
        public bool visibleInMyShop;
        public bool canBuy;

        /// <summary>
        /// The constructor takes canBuy first, which is the reverse of the field order.
        /// </summary>
        public ShopStatus(bool _canBuy, bool _visibleInMyShop)
        {
            visibleInMyShop = _visibleInMyShop;
            canBuy = _canBuy;
        }
    }

    /// <summary>
    /// Dispatches on the price currency; any currency other than coins or keys throws.
    /// </summary>
    public void Buy(Price price, ShopElement shopElement)
    {
        switch (price.currencyType)
        {
            case SoftCurrencyType.Coins:
                TryUnlockElementWithCoinsWithConfirmation(shopElement);
                break;
            case SoftCurrencyType.Keys:
                TryUnlockElementWithKeysWithConfirmation(shopElement);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private static System.Action<PopupCallbackParameters> clc, cld;
}
