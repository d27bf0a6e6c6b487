/*
 * Match-3 level window variant: builds task entries from a template, refreshes boosters, texts and
 * the infinity icon, and handles open, play and close.
 */
using TMPro;
using UnityEngine;

public interface IBaseTypeWindow
{
	void CreateWindow(GameObject levelTaskTemplate, RectTransform levelTasksContainer);
	void UpdateUI(UIBuyBoostersPanel buyBoostersPanel, TMP_Text startButtonTextElement, TMP_Text titleTextElement, GameObject infinityIcon);
	void OnOpenWindow(Match3LevelDialog uIMatch3LevelWindow);
	void PlayButtonClick(Match3LevelDialog uIMatch3LevelWindow);
	void OnWindowClose();
}
