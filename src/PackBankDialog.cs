/*
 * Bank window made of pages of special packs and coin products. Opening it turns on pack
 * particles, brings it to the front, locks input and shows the player's saved coins. Outside the
 * match-3 scene it also pauses the garden event queue; inside, it hides a shown inventory panel
 * until close. Close undoes the particles, input lock and queue pause in turn. OpenPopup first
 * checks IAP and offer readiness and shows a lost-connection dialog instead when either is
 * missing.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ControlledLayout;
using Match3Engine;

public class PackBankDialog : BaseDialog
{
    [Header("Bank")]
    public Page[] pages;
    public float openAnimationDelay;
    public ScrollRect scroll;
	public TextMeshProUGUI coins;
	protected int m_coins;
    protected UIGameWindow m_gameUI;

    private List<UISpecialPack> allPacks = new List<UISpecialPack>();

    /// <summary>
    /// Serializable so that each page's root, capacity, layout and coin container can be set in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class Page
    {
        public GameObject root;
        public int packsCapacity;
        public UIControlledGrid packsLayout;
        public UIProductsContainer coinsContainer;
        public UITweenWindowAnimation coinsContainerAnimation;
	}

	public float coinsTextAnimationDurationMin = 0.5f;
	public float coinsTextAnimationDurationMax = 2f;

    /// <summary>
    /// Looked up by name on first use and cached in m_gameUI, so later reads skip the search.
    /// </summary>
    protected UIGameWindow GameUI
    {
        get
        {
            if (m_gameUI == null)
            {
                m_gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            }
            return m_gameUI;
        }
    }

    protected int currentPage = -1;

    /// <summary>
    /// The setter keeps m_coins and the coins label in step.
    /// </summary>
    private int CoinsValue
    {
        get
        {
            return m_coins;
        }
        set
        {
            m_coins = value;
            coins.text = value.ToString();
        }
    }

    protected override void OnOpen(params object[] param)
    {
        EnableParticles();

        // The same scene test in Close turns the queue back on, so the queue stays paused only
        // while the bank is open.
        if (MonoSingleton<SceneLoader>.HasInstance && MonoSingleton<SceneLoader>.Instance.CurrentSceneName != "Match3Scene")
        {
            MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.IsActive = false;
        }

        BringToTheForeground();
        // Close unlocks input, so every open must end with Close or input stays locked.
        MonoSingleton<ControlAssistant>.Instance.LockInput();
        // Coins are read from the local saves each time the window opens.
        CoinsValue = GlobalStorageController.Instance.LocalStorage.GetLocalSaves().Progress.Coins;
        // Only in the match-3 scene and only while the user panel is shown; an OnClose handler
        // then shows the inventory again.
        if (MonoSingleton<SceneLoader>.HasInstance && MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene" &&
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UserPanelTrans.isElementShown)
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideInventory();
            OnClose += x => ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowInventory();
        }
    }


    public void BringToTheForeground()
    {
        // Being the last sibling makes this window draw above its siblings.
        transform.SetAsLastSibling();
    }

    public void OpenPopup(SourceParameters sourceParameters, System.Action<PopupCallbackParameters> callback)
    {
        // The source parameters are stored on the IAP controller before the readiness checks, so
        // they are set even when a lost-connection dialog opens instead.
        MonoSingleton<IapController>.Instance.SetSourceParams(sourceParameters);
        OpenPopup(callback);
    }

    public void OpenPopup(System.Action<PopupCallbackParameters> callback)
    {
        // If IAP is missing or not ready, the lost-connection dialog waits for initialisation and
        // gets the caller's callback, and the bank is not closed. If offers are missing, the bank
        // closes and a check-connection dialog opens with no callback.
        if (!MonoSingleton<IapController>.HasInstance || !MonoSingleton<IapController>.Instance.IsInitialized())
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog",
                callback, TypeMessage.WaitForIAPInitialized);
            return;
        }
        else if (!MonoSingleton<GameController>.Instance.SpecialOffers.IsOffersReceived())
        {
            Close();
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog",null, TypeMessage.CheckConnection);
            return;
        }

        CheckForFUE();
    }


    private void CheckForFUE()
    {
        string fueConditionsName = "open_bank";
    }

    private void EnableParticles()
    {
        foreach (var pack in GetComponentsInChildren<UISpecialPack>())
        {
            pack.EnableParticles();
        }
    }

    private void DisableParticles()
    {
        foreach (var pack in GetComponentsInChildren<UISpecialPack>())
        {
            pack.DisableParticles();
        }
    }


    public void HideHUDAndShowOnClose()
    {
        // In the match-3 scene the HUD is left alone and no close handler is added.
        if(MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene")
            return;
        GameUI.HideHUD(UIAnimationMode.Default);

        OnClose += x => GameUI.ShowHUD();
    }

    /// <summary>
    /// Particles are turned off and input unlocked before the base close, and the garden queue
    /// resumes after it.
    /// </summary>
    public override void Close()
    {
        DisableParticles();
        MonoSingleton<ControlAssistant>.Instance.UnlockInput();
        base.Close();
        if (MonoSingleton<SceneLoader>.HasInstance && MonoSingleton<SceneLoader>.Instance.CurrentSceneName != "Match3Scene")
        {
            MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.IsActive = true;
        }
    }

    public SpecialOfferLocation Location()
    {
        return SpecialOfferLocation.Bank;
    }

}
