/*
 * Special-offer configuration asset. It stores prefab names and localization keys, loads its
 * prefabs from the "uibundle" asset bundle and builds the offer's UI. GetSpecialOfferPopup is the
 * centre: it creates one popup per offer, attaches it to the bank popup or to the game UI
 * depending on the offer's location, and reuses that window on later calls. ShowPopup and
 * AddToBank both go through it, while the element builders create copies of prefabs and load their
 * asset references.
 */
using RSG;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialOfferSO : ScriptableObject
{
    public string popupName;

    public string newBankElement;

    public string titleTextKey;

    public string descriptionTextKey;

    public string buttonTextKey;

    public string soldOutButtonTextKey;

    public string percentTextKey;
    public string saleNotificationName;

    public string saleTextKey;

    public string rewardPrefabNameTemplate;

    public string newRewardPrefabNameTemplate;

    public List<AssetBundleSprite> additionalImages = new List<AssetBundleSprite>();

    public UINewBankOfferElement GetNewBankOfferPrefab()
    {
        // Returns the bundle prefab itself, not a copy.
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", newBankElement, true).GetComponent<UINewBankOfferElement>();
    }

    public UINewBankOfferElement GetNewBankOfferElement()
    {
        UINewBankOfferElement prefab = GetNewBankOfferPrefab();

        var thematicPrefab = prefab.GetThematicPrefab();

        // If the prefab provides a thematic variant, that variant is used instead of the default
        // prefab.
        var prew = (thematicPrefab != null) ? thematicPrefab.gameObject : prefab.gameObject;
        UINewBankOfferElement obj = (UnityEngine.Object.Instantiate(prew) as GameObject).GetComponent<UINewBankOfferElement>();

        // The new copy's asset references are loaded before it is returned.
        AssetReferenceUtils.LoadAssets(obj.gameObject);

        return obj;
    }

    public UISpecialOfferReward GetNewRewardPrefab(BaseReward reward)
    {
        // The reward's prefab name fills {0} in the template; for example "Reward_{0}" with
        // "Coins" gives "Reward_Coins".
        var newRewardPrefabName = string.Format(newRewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", newRewardPrefabName, true).GetComponent<UISpecialOfferReward>();
    }

    public UISpecialOfferReward GetNewRewardElement(BaseReward reward)
    {

        UISpecialOfferReward obj = (GameObject.Instantiate(GetNewRewardPrefab(reward).gameObject) as GameObject).GetComponent<UISpecialOfferReward>();
        AssetReferenceUtils.LoadAssets(obj.gameObject);

        return obj;
    }

    public void ShowPopup(SpecialOffer specialOffer)
    {
        UIBaseSpecialOfferPopup popup = GetSpecialOfferPopup(specialOffer);
        // Creates or reuses the offer's popup, then opens it.
        popup.OpenWindow(specialOffer, this);
    }

    public void ShowNotificationItem(SpecialOffer specialOffer)
    {
        UIGameWindow gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

        gameWindow.notificationsPanel.saleNotificationContainer.ShowNotification(specialOffer);

    }

    public UISaleNotificationElement GetNotificationElementPrefab()
    {
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", saleNotificationName, true).GetComponent<UISaleNotificationElement>();
    }

    /// <summary>
    /// All offer texts are looked up under the "SpecialOffers" group.
    /// </summary>
    public string GetLocalizedTitleText() => Language.Get(titleTextKey, "SpecialOffers");

    public string GetLocalizedDescriptionText() => Language.Get(descriptionTextKey, "SpecialOffers");

    public string GetLocalizedButtonText() => Language.Get(buttonTextKey, "SpecialOffers");

    public string GetLocalizedSoldOutButtonText() => Language.Get(soldOutButtonTextKey, "SpecialOffers");

    public string GetLocalizedPercentText() => Language.Get(percentTextKey, "SpecialOffers");

    public string GetLocalizedSaleText() => Language.Get(saleTextKey, "SpecialOffers");

    public void AddToBank(SpecialOffer specialOffer)
    {
        // Called for its side effect. For offers not placed in the game UI, that means creating
        // the popup, or adding the existing one, as a bank pack.
        UIBaseSpecialOfferPopup popup = GetSpecialOfferPopup(specialOffer);
    }

    public UIBaseSpecialOfferPopup GetSpecialOfferPopup(ISpecialOffer specialOffer)
    {
        UIBaseSpecialOfferPopup uiSpecialOfferPopup = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", popupName, true).GetComponent<UIBaseSpecialOfferPopup>();
        // The window id is the prefab's nameId plus the offer Id, so each offer gets its own
        // window.
        string nameId = uiSpecialOfferPopup.nameId + specialOffer.Id;

        UIBaseSpecialOfferPopup specialOfferPopup;

        if (!UIMainController.Instance.HasWindow(nameId))
        {
            // This is an exact comparison, so any location other than Game alone goes to the bank
            // popup.
            if (specialOffer.LocationFlags != SpecialOfferLocation.Game)
            {
                
                UIBankPopup bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");

                specialOfferPopup = UnityEngine.Object.Instantiate(uiSpecialOfferPopup.gameObject).GetComponent<UIBaseSpecialOfferPopup>();

                // The id is set before the popup is handed to its parent window, so later
                // HasWindow checks can find it.
                specialOfferPopup.nameId = nameId;

                bankPopup.AddChildPopupDirectly(specialOfferPopup);

                AssetReferenceUtils.LoadAssets(specialOfferPopup.gameObject);

                bankPopup.AddPack(specialOfferPopup);

                specialOfferPopup.Init(specialOffer, this);
            }
            else
            {
                UIGameWindow window = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                // The popup is placed under the container the game window picks, keeping its local
                // transform values because worldPositionStays is false.
                specialOfferPopup = GameObject.Instantiate(uiSpecialOfferPopup.gameObject, window.GetContainerForWindow(uiSpecialOfferPopup), false).GetComponent<UIBaseSpecialOfferPopup>();


                specialOfferPopup.nameId = nameId;
                AssetReferenceUtils.LoadAssets(specialOfferPopup.gameObject);

                window.AddChildPopupDirectly(specialOfferPopup);

                specialOfferPopup.Init(specialOffer, this);
            }
        }
        else
        {
            specialOfferPopup = UIMainController.Instance.GetWindow<UIBaseSpecialOfferPopup>(nameId);
            // For an existing window, bank offers are passed to AddPack again, while game offers
            // are returned unchanged.
            if (specialOffer.LocationFlags != SpecialOfferLocation.Game)
            {
                UIBankPopup window = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                window.AddPack(specialOfferPopup);
            }
        }

        return specialOfferPopup;
    }
}
