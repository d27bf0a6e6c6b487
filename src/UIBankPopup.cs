using System;
using System.Collections.Generic;
using ControlledLayout;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bank: an offers tab with the special offer packs and a coins tab with the store products.
/// It reports to the opener's callback when it closes.
/// </summary>
public class UIBankPopup : UIPopupWindow
{
    [SerializeField] private GameObject _offersTab;
    [SerializeField] private GameObject _coinsTab;
    [SerializeField] private UIControlledGrid _packsLayout;
    [SerializeField] private UIProductsContainer _coinsContainer;
    [SerializeField] private ScrollRect _scroll;

    private readonly List<UIBaseSpecialOfferPopup> _packs = new List<UIBaseSpecialOfferPopup>();
    private bool _showHUDOnClose;

    public void OpenPopup(SourceParameters sourceParameters, Action<PopupCallbackParameters> callback)
    {
        MonoSingleton<IapController>.Instance.SetSourceParams(sourceParameters);
        OpenPopup(callback);
    }

    /// <summary>
    /// Without an initialized store the wait dialog gets the callback instead; without received
    /// offers the connection dialog opens and the bank stays closed.
    /// </summary>
    public override void OpenPopup(Action<PopupCallbackParameters> callback = null)
    {
        if (!MonoSingleton<IapController>.HasInstance || !MonoSingleton<IapController>.Instance.IsInitialized())
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", callback, TypeMessage.WaitForIAPInitialized);
            return;
        }

        if (!MonoSingleton<GameController>.Instance.SpecialOffers.IsOffersReceived())
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.CheckConnection);
            return;
        }

        base.OpenPopup(callback);
    }

    public override void OpenWindow()
    {
        MonoSingleton<GameController>.Instance.SpecialOffers?.InitBankOffers(Location());
        OpenInit();
        base.OpenWindow();
        BringToTheForeground();
    }

    /// <summary>
    /// A pending callback hears None when the bank closes without a result.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();

        var callback = _callback;
        _callback = null;
        if (callback != null)
        {
            callback(new PopupCallbackParameters { CallbackType = PopupCallbackType.None });
        }

        if (_showHUDOnClose)
        {
            _showHUDOnClose = false;
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
        }
    }

    public void SetSource(string sourceTypeId, string sourceId, string itemId = null)
    {
        SetSource(new SourceParameters { sourceTypeId = sourceTypeId, sourceId = sourceId, itemId = itemId });
    }

    public void SetSource(SourceParameters sourceParameters)
    {
        MonoSingleton<IapController>.Instance.SetSourceParams(sourceParameters);
    }

    /// <summary>
    /// Outside the match-3 scene the HUD hides while the bank is open and comes back on close.
    /// </summary>
    public void HideHUDAndShowOnClose()
    {
        if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene")
            return;

        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD(UIAnimationMode.Default);
        _showHUDOnClose = true;
    }

    public SpecialOfferLocation Location()
    {
        return SpecialOfferLocation.Bank;
    }

    /// <summary>
    /// Refills the coins tab and lays the packs out again, highest priority first.
    /// </summary>
    public void OpenInit()
    {
        if (_coinsContainer != null && MonoSingleton<IapController>.HasInstance)
        {
            _coinsContainer.Fill(MonoSingleton<IapController>.Instance.GetAvaliableProducts());
        }

        _packs.RemoveAll(x => x == null);
        _packs.Sort((a, b) => b.Priority.CompareTo(a.Priority));
        for (int i = 0; i < _packs.Count; i++)
        {
            _packs[i].transform.SetSiblingIndex(i);
        }

        if (_packsLayout != null)
        {
            _packsLayout.CalculateLayout();
        }
    }

    public void AddPack(UIBaseSpecialOfferPopup pack)
    {
        if (_packs.Contains(pack))
            return;

        _packs.Add(pack);
        pack.transform.SetParent(_packsLayout.transform, false);
        _packsLayout.AddChild(pack.transform as RectTransform);
        pack.gameObject.SetActive(true);
    }

    public void RemovePack(UIBaseSpecialOfferPopup pack)
    {
        _packs.Remove(pack);
        _packsLayout.rectChildren.Remove(pack.transform as RectTransform);
        OpenInit();
    }

    /// <summary>
    /// Opens on the offers tab scrolled to the offer's pack.
    /// </summary>
    public void OpenWindowFocusedOnOffer(SpecialOffer offer)
    {
        OpenWindow();
        OnOffersTabClick();

        int index = _packs.FindIndex(x => ReferenceEquals(x._specialOffer, offer));
        if (index >= 0 && _scroll != null && _packs.Count > 1)
        {
            _scroll.horizontalNormalizedPosition = (float)index / (_packs.Count - 1);
        }
    }

    public void OnOffersTabClick()
    {
        _offersTab.SetActive(true);
        _coinsTab.SetActive(false);
    }

    public void OnCoinsTabClick()
    {
        _offersTab.SetActive(false);
        _coinsTab.SetActive(true);
    }
}
