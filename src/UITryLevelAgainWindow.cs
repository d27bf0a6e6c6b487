/*
 * Obsolete window shown after a level is lost. Opening fades the music, plays the lose sound and
 * shows a heart or an infinity heart, depending on whether a heart can be taken. It also refreshes
 * boosters, switches the HUD to inventory only, and sets the complexity star and watch-ad button.
 * Retry reloads the level if a heart remains; otherwise it queues the more-lives dialog, which
 * reopens this window silently. Close or Escape quits the level.
 */
using Match3Engine;
using System;
using TMPro;
using UnityEngine;

[Obsolete]
public class UITryLevelAgainWindow : UIPreLevelWindow
{
    [SerializeField] private TMP_Text _levelNum;
    [SerializeField] private GameObject _heartImg;
    [SerializeField] private GameObject _infinityHeartImg;
    [SerializeField] private CustomGradient _gradient;
    [SerializeField] private TMP_Text _descriptionText;
    [SerializeField] private GameObject _watchAdElement;

    public TMP_Text TitleTextElement
    {
        set => _levelNum = value;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        AudioAssistant.Instance.FadeMusic(3, 0.5f, 3);

        AudioAssistant.Instance.Shot("YouLose");

        bool canSubstractHeart = GameController.Instance.CanSubstractHeart();

        _heartImg.SetActive(canSubstractHeart);

        // The gradient is optional and only enabled in the infinite-hearts case, where the
        // description is also emptied.
        if (_gradient)
        {
            _gradient.enabled = !canSubstractHeart;
        }

        _infinityHeartImg.SetActive(!canSubstractHeart);
        _descriptionText.text = !canSubstractHeart ? string.Empty : Language.Get("TryLevelAgainWindow.Description", "Match3");

        _buyBoostersPanel.UpdateBoosters();

        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideHUD();
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowOnlyInventory();
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").BringAliceToTheForeground();

        int complexity = LevelLoadController.Instance.GetLevelСomplexity(GameController.Instance.CurrentMatch3Getter
            .GetMatch3Level());

        // The star shows only for levels whose complexity is above 0.
        _complexityStarElement.SetActive(complexity > 0);

        UpdateWatchAdElement();
    }

    public override void CloseWindow()
    {
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideOnlyInventory();

        base.CloseWindow();
    }

    public override void OnWindowStateChanged()
    {
        base.OnWindowStateChanged();

        if (CurrentState == WindowState.OpenAnimation && AudioManager.HasInstance)
        {
            AudioManager.Instance.PlayDefaultUISound(AudioClipType.GirlMinusLife);
        }
    }

    public override void TryCloseWindowByEscapeButton()
    {
        ButtonCloseAction();
    }

    public void SetData(int levelNum)
    {
        // Passes the infinity icon and the level-number text, together with levelNum, to the
        // current match-3 getter.
        GameController.Instance.CurrentMatch3Getter.InitView(_infinityIcon, _levelNum, levelNum);
    }

    public void ButtonRetryAction()
    {
        // Clicks during the close animation are ignored, so the level is not reloaded or quit a
        // second time.
        if (CurrentState == WindowState.CloseAnimation)
        {
            return;
        }

        if (GameController.Instance.GetHearts() >= 1)
        {
            GameController.Instance.CurrentMatch3Getter.LoadCurrentLevel();
            FieldCamera.Instance.ShowField(null);

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(true);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideInventory();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowHUD();

            CloseWindow();
        }
        else
        {
            // With no hearts, this window closes now, and OpenWindowSilent reopens it when the
            // queued dialog's callback runs.
            ManagerLocator.Get<IDialogManager>().OpenInQueue<MoreLivesDialog>("MoreLivesDialog", (c) => OpenWindowSilent());
            CloseWindow();
        }
    }

    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        switch (args.eventType)
        {
            case UIEventType.AdsUpdated:
                UpdateWatchAdElement();
                break;
            case UIEventType.BoostersUpdated:
                _buyBoostersPanel.UpdateBoosters();
                break;
        }
    }

    private void OpenWindowSilent()
    {
        // Calls the inherited open directly, skipping the music fade, lose sound and HUD setup of
        // OpenWindow; it only refreshes boosters and shows the inventory.
        base.OpenWindow();

        _buyBoostersPanel.UpdateBoosters();
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowOnlyInventory();
    }

    public void ButtonCloseAction()
    {
        if (CurrentState == WindowState.CloseAnimation)
        {
            return;
        }


        GameController.Instance.ClearSelectedBoosters();
        GameController.Instance.CurrentMatch3Getter.QuitMatch3Level();

        CloseWindow();
    }

    #region ads

    public void WatchAd()
    {
        // Shows an ad only when the ads service reports an available unit for the lost-life
        // location.
        if (GameController.Instance.Ads.IsAdAvailable(AdLocation.LostOneLife, out var unit))
        {
            GameController.Instance.Ads.ShowAd(unit, AdLocation.LostOneLife);
        }
    }

    public void UpdateWatchAdElement()
    {
        if (_watchAdElement != null)
        {
            _watchAdElement.SetActive(ShouldDisplayWatchAd());
        }
    }

    /// <summary>
    /// The button needs both the display rule for this location and an available ad.
    /// </summary>
    private bool ShouldDisplayWatchAd()
    {
        if (!GameController.Instance.Ads.ShouldDisplay(AdLocation.LostOneLife))
        {
            return false;
        }

        return GameController.Instance.Ads.IsAdAvailable(AdLocation.LostOneLife);
    }
    
    #endregion
}
