/*
 * On open, plays the losing sounds and shows the level number, the heart or infinity heart, the
 * booster panel and the ad button. It also cuts the HUD down to the inventory and brings the
 * character forward. Retry either restarts the level and restores the full HUD, or, with no
 * hearts, closes and queues the lives dialog, whose callback opens this dialog again.
 * ButtonCloseAction and escape quit the level after clearing the selected boosters, while Close
 * itself only hides the inventory again. AdsUpdated and BoostersUpdated refresh the ad button and
 * the boosters while the dialog stays open.
 */
using Match3Engine;
using TMPro;
using UnityEngine;

/// <summary>
/// Retry dialog shown after a lost level: the heart it cost (or the infinity heart), the boosters to
/// take in, retry, quit, and a rewarded ad.
/// </summary>
public class TryLevelAgainDialog : BaseDialog
{
    [SerializeField] private TMP_Text _levelNum;
    [SerializeField] private GameObject _heartImg;
    [SerializeField] private GameObject _infinityHeartImg;
    [SerializeField] private CustomGradient _gradient;
    [SerializeField] private TMP_Text _descriptionText;
    [SerializeField] private GameObject _watchAdElement;
    [SerializeField] private UIBuyBoostersPanel _buyBoostersPanel;
    [SerializeField] private GameObject _complexityStarElement;
    [SerializeField] private GameObject _infinityIcon;

    protected override void OnOpen(params object[] param)
    {
        AudioAssistant.Instance.FadeMusic(3, 0.5f, 3);
        AudioAssistant.Instance.Shot("YouLose");
        // The voice clip plays only when an AudioManager instance exists, so opening without one
        // still works.
        if (AudioManager.HasInstance)
        {
            AudioManager.Instance.PlayDefaultUISound(AudioClipType.GirlMinusLife);
        }

        int levelNum = GameController.Instance.CurrentMatch3Getter.GetMatch3Level();
        GameController.Instance.CurrentMatch3Getter.InitView(_infinityIcon, _levelNum, levelNum);

        // With infinite lives running the infinity heart shows and no heart is said to be lost.
        bool canSubstractHeart = GameController.Instance.CanSubstractHeart();
        _heartImg.SetActive(canSubstractHeart);
        // A missing _gradient is skipped; when present it is enabled only while the infinity heart
        // shows.
        if (_gradient)
        {
            _gradient.enabled = !canSubstractHeart;
        }
        _infinityHeartImg.SetActive(!canSubstractHeart);
        _descriptionText.text = !canSubstractHeart ? string.Empty : Language.Get("TryLevelAgainWindow.Description", "Match3");

        _buyBoostersPanel.UpdateBoosters();

        var hud = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController");
        hud.HideHUD();
        hud.ShowOnlyInventory();
        hud.BringAliceToTheForeground();

        // A complexity of 0 hides the star; any positive value, such as 2, shows it.
        _complexityStarElement.SetActive(LevelLoadController.Instance.GetLevelСomplexity(levelNum) > 0);

        UpdateWatchAdElement();
    }

    public override void Close()
    {
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideOnlyInventory();
        base.Close();
    }

    /// <summary>
    /// Escape works the same as the close button, which quits the level.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
        ButtonCloseAction();
    }

    /// <summary>
    /// Starts the level again; with no hearts the lives dialog comes first and this one reopens after it.
    /// </summary>
    public void ButtonRetryAction()
    {
        // A press that arrives after the dialog has closed does nothing, so a second tap cannot
        // load the level again.
        if (!IsOpened)
        {
            return;
        }

        if (GameController.Instance.GetHearts() >= 1)
        {
            GameController.Instance.CurrentMatch3Getter.LoadCurrentLevel();
            FieldCamera.Instance.ShowField(null);

            var hud = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController");
            hud.HideAlice(true);
            hud.HideAlice(false);
            hud.HideInventory();
            hud.ShowHUD();

            // Close comes after ShowHUD, so its HideOnlyInventory call acts on the restored HUD.
            Close();
        }
        else
        {
            // This dialog closes before the lives dialog is queued; the callback then opens it
            // anew, and OnOpen rereads the hearts, boosters and ad state.
            Close();
            ManagerLocator.Get<IDialogManager>().OpenInQueue<MoreLivesDialog>("MoreLivesDialog",
                c => ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("TryLevelAgainDialog"));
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

    public void ButtonCloseAction()
    {
        if (!IsOpened)
        {
            return;
        }

        // The selected boosters are cleared before the level is quit.
        GameController.Instance.ClearSelectedBoosters();
        GameController.Instance.CurrentMatch3Getter.QuitMatch3Level();

        Close();
    }

    public void WatchAd()
    {
        // IsAdAvailable returns the ad unit to show; with no ad ready the tap does nothing.
        if (GameController.Instance.Ads.IsAdAvailable(AdLocation.LostOneLife, out var unit))
        {
            GameController.Instance.Ads.ShowAd(unit, AdLocation.LostOneLife);
        }
    }

    private void UpdateWatchAdElement()
    {
        if (_watchAdElement != null)
        {
            // The button shows only when ads should display at this spot and one is ready, and it
            // is checked again on every AdsUpdated event.
            _watchAdElement.SetActive(GameController.Instance.Ads.ShouldDisplay(AdLocation.LostOneLife)
                && GameController.Instance.Ads.IsAdAvailable(AdLocation.LostOneLife));
        }
    }
}
