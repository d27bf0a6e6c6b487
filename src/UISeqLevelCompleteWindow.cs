/*
 * Window shown after a level of a sequence is completed. On open, outside Infinity mode, it shows
 * the sequence title and the number of levels left, and runs a countdown while the current daily
 * challenge has not expired. In every mode it refreshes and rearranges the HUD. Continue restores
 * the HUD and closes. Reaching the Closed state loads the next level in the sequence, and reaching
 * Open shows the tournament panel. Close ends the session and opens the try-again window.
 */
using DG.Tweening;
using Match3Engine;
using UnityEngine;

public class UISeqLevelCompleteWindow : UIBaseWindow
{
	public TMPro.TMP_Text LevelNum;
	public TMPro.TMP_Text TaskText;
	public TMPro.TMP_Text timerText;
	public GameObject timer;
	[SerializeField] private UIM3TournamentPanel _m3TournamentPanel;

	public override void OpenWindow()
	{
        base.OpenWindow();
        // In Infinity mode the title, task text and timer are not touched, so they keep whatever
        // they last showed.
        if (LevelLoadController.Match3Type != Match3Type.Infinity) 
		{
			LevelNum.text = string.Format(Language.Get("PopupTitle.LevelSeq", "Match3"), LevelLoadController.Instance.CurrSequenceNum, LevelLoadController.Instance.CurrSequenceLength);
			// Example: with a sequence length of 5 and a current number of 2, levelsLeft is 3.
			// That value picks the plural form and also fills the text.
			int levelsLeft = LevelLoadController.Instance.CurrSequenceLength - LevelLoadController.Instance.CurrSequenceNum;
			TaskText.text = string.Format(LocalizationUtils.GetPluralized("Level_completed_skins", "Match3", levelsLeft), levelsLeft);
			
			var dch = GameController.Instance.DailyChallenges.GetCurrentPlayingChallenge();

			if (!dch.Expired)
			{
				// The updater receives 1f as its interval and rewrites the timer text from the
				// challenge's remaining seconds.
				timerText.GetComponent<UIUpdater>().StartUpdater(() => 
				{UpdateTimer(dch.GetSecondsLeft());}, 1f);
				
				timer.SetActive(true);
			}
			else
				timer.SetActive(false);
			
        }

		// The coin and star counters are refreshed before the HUD is hidden, so they are current
		// when it comes back. The HUD buttons stay disabled until ButtonContinueAction enables
		// them again.
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").coinsCountTextElement.text = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins).ToString();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").starsCounterTextElement.text = GameController.Instance.GetStars().ToString();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideHUD();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowInventory();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(true);
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
	}

	public void SetData(LevelFinishData levelFinishData, int finishedLevel)
	{
		_m3TournamentPanel.SetData(levelFinishData, finishedLevel);
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	private void UpdateTimer(int endTournamentTime)
    {
		timerText.text = TextUtils.SecondsToText(endTournamentTime);
	}

    public void ButtonContinueAction()
	{
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(true);
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideInventory();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnableButtons();

		CloseWindow();
	}

	public override void OnWindowStateChanged()
	{
		base.OnWindowStateChanged();

		if (CurrentState == WindowState.Closed)
		{
			// The next level is loaded from the state change, not from a button, so it waits until
			// the close transition has actually finished.
			LevelLoadController.Instance.LoadNextLevelFromSequence();
		}
		else if (CurrentState == WindowState.Open)
        {
			_m3TournamentPanel.ShowPanel(false, true);
        }
	}

	public void ButtonCloseAction()
	{
		// The session ends before the window closes and the try-again window opens.
		SessionAssistant.Instance.EndSession();

		CloseWindow();

		UITrySequenceAgainWindow showLoseWindow = UIMainController.Instance.GetWindow<UITrySequenceAgainWindow>("TrySequenceAgain");
		showLoseWindow.OpenWindow();
	}

	public UIM3TournamentPanel GetM3TournamentPanel()
    {
		return _m3TournamentPanel;
    }


}
