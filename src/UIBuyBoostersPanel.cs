/*
 * Pre-level booster panel whose button handlers pass a BoosterType to OnBoosterButtonClick. That
 * method shows info for locked boosters, opens the buy dialog when buying or when the player has
 * none, and otherwise toggles selection. The buy dialog's callback tries the purchase and selects
 * the booster, or opens the bank, whose close reopens the buy dialog. UpdateBoosters refreshes
 * every element after each change.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBuyBoostersPanel : MonoBehaviour
{
    [SerializeField]
    private List<UIBoosterElement> _boosterElements;

    /// <summary>
    /// The Select handlers pass buy as false and the Buy handlers pass true, each with the
    /// BoosterType written in its body.
    /// </summary>
    public void SelectBoostTwoBombs()
    {
        OnBoosterButtonClick(BoosterType.DoubleIcecream);
    }
    
    public void SelectBoostLightning()
    {
        OnBoosterButtonClick(BoosterType.MixAndDouble);
    }
    
    public void SelectBoostDynamite()
    {
        OnBoosterButtonClick(BoosterType.TripleAndDouble);
    }
    
    public void SelectBoostDepthBomb()
    {
        OnBoosterButtonClick(BoosterType.IcecreamBox);
    }
    
    public void SelectBoostMegaBomb()
    {
        OnBoosterButtonClick(BoosterType.Deprecated);
    }
    
    public void BuyBoostTwoBombs()
    {
        OnBoosterButtonClick(BoosterType.DoubleIcecream,true);
    }
    
    public void BuyBoostLightning()
    {
        OnBoosterButtonClick(BoosterType.MixAndDouble,true);
    }
    
    public void BuyBoostDynamite()
    {
        OnBoosterButtonClick(BoosterType.TripleAndDouble,true);
    }
    
    public void BuyBoostDepthBomb()
    {
        OnBoosterButtonClick(BoosterType.IcecreamBox,true);
    }
    
    public void BuyBoostMegaBomb()
    {
        OnBoosterButtonClick(BoosterType.Deprecated,true);
    }



    public void OnBoosterButtonClick(BoosterType type, bool buy = false)
    {
        if (!MonoSingleton<GameController>.HasInstance)
            return;
        if (MonoSingleton<GameController>.Instance.IsBoosterLocked(type))
        {
            // A locked booster opens the info dialog with its type, and the element display is not
            // refreshed.
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("BoosterInfoDialog", null, type);
        }
        else
        {
            // A count of zero also leads to the buy dialog, so a booster can only be selected
            // while the player owns at least one.
            if (buy || MonoSingleton<GameController>.Instance.GetBoosterCount(type) == 0)
            {
                OpenBuyBoosterWindow(type);
                return;
            }
            if (MonoSingleton<GameController>.Instance.IsBoosterSelected(type))
            {
                MonoSingleton<GameController>.Instance.DeselectBooster(type);
            }
            else
            {
                MonoSingleton<GameController>.Instance.SelectBooster(type);
            }

            UpdateBoosters();
        }

    }

    private void OpenBuyBoosterWindow(BoosterType type)
    {
        // The buy dialog gets the type and its price from settings, and its result goes to
        // ProcessBuyPopupCallback with the same type.
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("BuyBoosterDialog",
            (res) => { ProcessBuyPopupCallback(type, res); }, type,
            ResourceManager.GetGameSettings().GetBoosterPrice(type));
    }

    public void UpdateBoosters()
    {
        if (!MonoSingleton<GameController>.HasInstance)
            return;
        foreach (var element in _boosterElements)
        {
            element.UpdateElement();
        }
    }

    /// <summary>
    /// Returns the first element of that type, or null if none matches.
    /// </summary>
    public UIBoosterElement GetBoosterElementByType(BoosterType type)
    {
        foreach (var element in _boosterElements)
        {
            if(element.boosterType == type)
                return element;
        }

        return null;
    }

    private void ProcessBuyPopupCallback(BoosterType booster,PopupCallbackParameters par)
    {
        if (!MonoSingleton<GameController>.HasInstance)
            return;
        if (par.CallbackType == PopupCallbackType.Accepted)
        {
            // Only these six types attempt a purchase; any other accepted type falls through to
            // the refresh. The (int) unboxing requires CustomData to hold an int amount.
            switch (booster)
            {
                case BoosterType.Bomb:
                case BoosterType.DoubleIcecream:
                case BoosterType.MixAndDouble:
                case BoosterType.TripleAndDouble:
                case BoosterType.Deprecated:
                case BoosterType.IcecreamBox:
                {
                    if (MonoSingleton<GameController>.Instance.TryBuyBoosters(booster, (int) par.CustomData))
                    {
                        // A successful purchase selects the booster at once, so the player does
                        // not need to tap it again.
                        MonoSingleton<GameController>.Instance.SelectBooster(booster);
                    }
                    else
                    {
                        ShowBankPopup(booster, (int) par.CustomData);
                    }
                }
                    break;
            }
        }
        // Runs for every result, declined included, so the elements match GameController's state.
        UpdateBoosters();
    }

    private void ShowBankPopup(BoosterType type, int amount)
    {
        var bankPanel = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        // Closing the bank reopens the buy dialog for the same type, so the player can try again
        // after topping up.
        bankPanel.OpenPopup(x =>
        {
            OpenBuyBoosterWindow(type);
        });
        bankPanel.OnOffersTabClick();
        bankPanel.SetSource(AnalyticsUtils.GetLevelSourceTypeId(),"booster_pre_level",AnalyticsUtils.GetChallengeId());
        bankPanel.HideHUDAndShowOnClose();
        // HideHUDAndShowOnClose does nothing in the match-3 scene, so there the bank is only
        // brought to the front.
        if(MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene")
            bankPanel.BringToTheForeground();
    }
}
