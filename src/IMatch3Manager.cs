/*
 * Per-mode match-3 manager. It tracks the level number and started state, quits, completes or
 * loses levels, and maps level numbers to ids. It also sets up the key, currency, background, view
 * and start window, and loads and finishes level setup.
 */
using TMPro;
using UnityEngine;

public interface IMatch3Manager : IBaseManager
{
	void AddMatch3Level();
	AdditionalMatch3Data GetMatch3Data(Match3Engine.Match3Type type, string promoType);
	int GetMatch3Level();
	bool IsMatch3LevelWasStarted();
	void Match3LevelStarted(bool started);
	void QuitMatch3Level();
	void CompleteMatch3Level(Match3Engine.LevelFinishData data);
	void LoseMatch3Level(string type = "");

	string GetCurrentLevelID(int levelNum);

	void InitKey(GameObject key);
	void InitCurrency(float duration, UI.Window.SpaunSettings spaunSettings);
	void LoadCurrentBG(Sprite currentSprite, GameObject back);
	void InitView(GameObject infinityIcon, TMP_Text levelNum, int data);
	void ShowStartWindow();
	void LoadCurrentLevel();
	void FinishInitLevel();
}
