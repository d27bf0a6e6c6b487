/*
 * Failure window for a level sequence. On open it fades the music, plays lose sounds, shows the
 * sequence title and failed-sequence text, refreshes the boosters and inventory HUD, and sets
 * whether the watch-ad element is shown. Retry restarts the whole sequence when at least one heart
 * remains. Otherwise it queues the more-lives dialog, whose callback reopens this window without
 * the open effects. The AdsUpdated and BoostersUpdated UI events refresh the ad element and the
 * boosters.
 */
using UnityEngine;

public class UITrySequenceAgainWindow : UIPreLevelWindow
{
	public TMPro.TMP_Text TitleText;
	public TMPro.TMP_Text TaskText;
	[SerializeField] private GameObject _watchAdElement;

    /// <summary>
    /// Write-only: it swaps the TitleText reference that OpenWindow writes into.
    /// </summary>
    public TMPro.TMP_Text TitleTextElement
    {
        set
        {
            TitleText = value;
        }
    }

    public override void OpenWindow()
	{
		base.OpenWindow();
		Match3Engine.AudioAssistant.Instance.FadeMusic(3f, 0.5f, 3f);
		Match3Engine.AudioAssistant.Instance.Shot("YouLose");
		TitleText.text = string.Format(Language.Get("PopupTitle.LevelSeq", "Match3"), Match3Engine.LevelLoadController.Instance.CurrSequenceNum, Match3Engine.LevelLoadController.Instance.CurrSequenceLength);
		// This uses the full sequence length, not the levels left, so a sequence of 5 always picks
		// the plural form for 5.
		int num = Match3Engine.LevelLoadController.Instance.CurrSequenceLength;
		TaskText.text = string.Format(LocalizationUtils.GetPluralized("Level_failed_skins", "Match3", num), num);
		_buyBoostersPanel.UpdateBoosters();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowOnlyInventory();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").BringAliceToTheForeground();

		if (AudioManager.HasInstance)
			AudioManager.Instance.PlayDefaultUISound(AudioClipType.GirlMinusLife);

        UpdateWatchAdElement();
	}

	public override void CloseWindow()
	{
		if (GameController.HasInstance)
		{
			// Selected boosters are cleared on every close, including retry and the silent close
			// before the more-lives dialog.
			GameController.Instance.ClearSelectedBoosters();
		}
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideOnlyInventory();
		base.CloseWindow();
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

	public override void TryCloseWindowByEscapeButton()
	{
		ButtonCloseAction();
	}

	public void ButtonRetryAction()
	{
		// Retrying the sequence needs at least one heart.
		if (GameController.Instance.GetHearts() >= 1)
		{
			ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(true);
			ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice();
			ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideInventory();
			
			Match3Engine.LevelLoadController.Instance.RestartLevelSequence();

			CloseWindow();
		}
		else
		{
			// The window closes now and comes back through the dialog's callback, using
			// OpenWindowSilent rather than OpenWindow.
			ManagerLocator.Get<IDialogManager>().OpenInQueue<MoreLivesDialog>("MoreLivesDialog", x => OpenWindowSilent());
			CloseWindow();
		}
	}

	/// <summary>
	/// Skipping OpenWindow means no music fade, sounds, text refresh or ad-element update. The
	/// earlier texts remain, and only the state, boosters and inventory are restored.
	/// </summary>
	private void OpenWindowSilent()
	{
		gameObject.SetActive(true);
		SwitchState(WindowState.Open);
		_buyBoostersPanel.UpdateBoosters();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowOnlyInventory();
	}

	public void ButtonCloseAction()
	{
		// prevent using boosters if this window (try level again dialog) is closed
		GameController.Instance.ClearSelectedBoosters();

		GameController.Instance.CurrentMatch3Getter.QuitMatch3Level();
		CloseWindow();
	}

	public void WatchAd()
    {
		AdUnit adUnit;
		// When no ad unit is available, the button does nothing.
		if (GameController.Instance.Ads.IsAdAvailable(AdLocation.LostOneLife, out adUnit))
		{
			GameController.Instance.Ads.ShowAd(adUnit, AdLocation.LostOneLife);
		}
	}

	public void UpdateWatchAdElement()
    {
		if (_watchAdElement != null)
		{
			_watchAdElement.SetActive(ShouldDisplayWatchAd());
		}
	}

	private bool ShouldDisplayWatchAd()
    {
		// The ad element shows only when ads are allowed at this location and an ad is also
		// available.
		if (!GameController.Instance.Ads.ShouldDisplay(AdLocation.LostOneLife)) return false;

		return GameController.Instance.Ads.IsAdAvailable(AdLocation.LostOneLife);
	}

}
