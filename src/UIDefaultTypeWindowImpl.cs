/*
 * Supplies the behaviour of a match-3 level window as a ScriptableObject asset: building task
 * rows, filling texts, handling Play, and running the open and close steps. OnOpenWindow's FUE
 * check calls the boosters panel that UpdateUI stores, so UpdateUI has to run first whenever a
 * booster FUE is scheduled. The per-open state in _eventWindowPart lives on the asset itself, so
 * every window that uses the same asset shares it.
 */
using System.Collections.Generic;
using Match3Engine;
using UI;
using UnityEngine;
using UnityEngine.UI;
[CreateAssetMenu(fileName = "DefaultTypeWindowSO", menuName = "UI/DefaultTypeWindowSO")]
public class UIDefaultTypeWindowImpl : ScriptableObject, IBaseTypeWindow {
    
    private WindowEventPart _eventWindowPart;
    private UIBuyBoostersPanel uIBuyBoostersPanel;
    
    /// <summary>
    /// Refreshes content for the match-3 type, then adds one row per level-task entry, passing the
    /// key to SetIcon and the count to SetData. A map {3: 10, 7: 5} yields two rows, and a null map
    /// adds none.
    /// </summary>
    public void CreateWindow(GameObject levelTaskTemplate, RectTransform levelTasksContainer) {
		MonoSingleton<ContentAssistant>.Instance.UpdateContent(LevelLoadController.Match3Type);
		Dictionary<int, int> objectsCountForLevel = MonoSingleton<LevelLoadController>.Instance.GetLevelTasks( MonoSingleton<GameController>.Instance.CurrentMatch3Getter.GetMatch3Level() );
		if (objectsCountForLevel != null) {
			foreach ( var item in objectsCountForLevel ) {
				// Passing false keeps the template's local layout when it is parented into the
				// container, instead of preserving its world position.
				GameObject taskElement = Instantiate<GameObject>( levelTaskTemplate, levelTasksContainer, false );
				
				UICollectTaskInfo taskInfoElement = taskElement.GetComponent<UICollectTaskInfo> ();
				
				taskInfoElement.SetIcon( item.Key );
				taskInfoElement.SetData( string.Empty, item.Value );
			}
		}
	}

	public void UpdateUI( UIBuyBoostersPanel buyBoostersPanel, TMPro.TMP_Text startButtonTextElement, TMPro.TMP_Text titleTextElement, GameObject infinityIcon ) {
		uIBuyBoostersPanel = buyBoostersPanel;
		
		buyBoostersPanel.UpdateBoosters();
		titleTextElement.text = string.Format(Language.Get( "TasksForLevelWindow.TitleFmt", "Common" ), MonoSingleton<GameController>.Instance.CurrentMatch3Getter.GetMatch3Level());
		
		startButtonTextElement.text = Language.Get("TasksForLevelWindow.Play", "Common");
		
		infinityIcon.SetActive( false );
	}

	private void CheckForFUE(Match3LevelDialog w) {

		string bosterName;	// fue booster name

		// The scheduled entry is cleared before the FUE dialog opens, and the boosters panel is
		// refreshed afterwards.
		if( MonoSingleton<GameController>.Instance.FUE.IsBoosterFUEScheduled( out bosterName ) ) {
			MonoSingleton<GameController>.Instance.FUE.ClearScheduledFUE( bosterName );
			ManagerLocator.Get<IDialogManager>().Open<BaseDialog>(UIConstants.DIALOG_GAME_FUE, null, new object[]{bosterName});
			uIBuyBoostersPanel.UpdateBoosters();
		}
	}

	private void UpdateFUE() {
		MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName( "dc_levelStar", true );
	}

	public void PlayButtonClick(Match3LevelDialog uIMatch3LevelWindow) {
		var duck  = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL);
		if (duck.IsOpened) {
			duck.Close();
		}
		uIMatch3LevelWindow.Close();
		MonoSingleton<SceneLoader>.Instance.TryStartMatch3();
	}

	public void OnOpenWindow(Match3LevelDialog uIMatch3LevelWindow) {

		if (MonoSingleton<GameController>.HasInstance) {
			MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
		}
		
		CheckForFUE(uIMatch3LevelWindow);
        int levelComplexity = MonoSingleton<LevelLoadController>.Instance.GetLevelСomplexity(MonoSingleton<GameController>.Instance.CurrentMatch3Getter.GetMatch3Level());
		// Kept so that OnWindowClose can close the special-event window; it can be null, which the
		// close step checks for.
		_eventWindowPart = MonoSingleton<GameController>.Instance.SpecialEvents.TryShowSpecialEventWindow(new UISpecialEventParams { invokerKey = uIMatch3LevelWindow.nameId });
        UpdateFUE();
	}

	public void OnWindowClose() {
		
		if( UIMainController.Instance.HasWindow( UIConstants.WINDOW_GAME_UI ) ) {
			var mainWindow = UIMainController.Instance.GetWindow<UIGameWindow>( UIConstants.WINDOW_GAME_UI );
			if( mainWindow != null ) {
				mainWindow.ShowHUD();
			}
		}
		
		// Setting the field to null after closing keeps a repeated close from closing the event
		// window twice.
		if(_eventWindowPart != null) {
			_eventWindowPart.CloseWindow();
			_eventWindowPart = null;
		}

	}
}
