/*
 * Pre-level window for a sequence level. On open it rebuilds one task row for each entry in the
 * current level's task dictionary, using the key as the icon id and passing the value as the
 * count. It then refreshes the booster offers. Play loads the level, closes the window and, after
 * a short delay, shows the HUD and the field. Close clears the selected boosters and quits the
 * level.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UISeqLevelTasksWindow : UIBaseWindow
{
	public TMPro.TMP_Text LevelNum;
	public RectTransform LevelTasksContainer;
	public GameObject LevelTaskTemplate;
	[SerializeField] private UIBuyBoostersPanel _buyBoostersPanel;

	public override void OpenWindow()
	{
		LevelNum.text = string.Format(Language.Get("PopupTitle.LevelSeq", "Match3"), Match3Engine.LevelLoadController.Instance.CurrSequenceNum, Match3Engine.LevelLoadController.Instance.CurrSequenceLength); 

		// A null dictionary leaves the container empty once the old rows are cleared.
		Dictionary<int, int> dict = Match3Engine.LevelLoadController.Instance.GetCurrLevelTasks();

		// clear
		foreach (Transform childTransform in LevelTasksContainer)
		{
			// Destroy takes effect at the end of the frame, so the old rows still exist alongside
			// the new ones during this frame.
			Destroy(childTransform.gameObject);
		}

		// gen
		if (dict != null)
		{
			foreach (KeyValuePair<int, int> kvp in dict)
			{
				var newItem = Instantiate(LevelTaskTemplate, LevelTasksContainer, false);
				var collectTask = newItem.GetComponent<UICollectTaskInfo>();
				collectTask.SetIcon(kvp.Key);
				collectTask.SetData(string.Empty, kvp.Value);
			}
		}

		// boosters
		_buyBoostersPanel.UpdateBoosters();

		base.OpenWindow();
	}

	public void ButtonCloseAction()
	{
		// prevent using boosters if this window (collect seq) is closed
		GameController.Instance.ClearSelectedBoosters();

		GameController.Instance.CurrentMatch3Getter.QuitMatch3Level();

		CloseWindow();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	public void ButtonPlayAction()
	{
		Match3Engine.LevelLoadController.Instance.LoadCurrLevel();
		CloseWindow();
	
		// Invoke looks up StartLevel by name 0.3 seconds later, so renaming that method stops the
		// HUD and field from appearing, without any compile error.
		Invoke("StartLevel", 0.3f);
	}

	void StartLevel()
    {
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowHUD();
		Match3Engine.FieldCamera.Instance.ShowField(null);
	}
}
