using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIStartScreenWindow : UIBaseWindow {
	public GameObject ResetButton;
	public GameObject CheatButton;
	public GameObject StartButton;
	public GameObject FacebookButton;
	public GameObject CoinsButton;
	public GameObject GameName;
	public GameObject Loading;
	[SerializeField] private GameObject _clearKeyChainButton;
	public List<SkinObject> SkinObjects;
	public Toggle EnableLogs;

	public void OnStartButtonClick() { }

	/// <summary>
	/// Create UI objects
	/// </summary>
	protected override void CreateWindow() {
		base.CreateWindow();
	}

	/// <summary>
	/// Open window
	/// </summary>
	public override void OpenWindow() {
		base.OpenWindow();
	}

	/// <summary>
	/// Debug controll for clearing Keychain for payments
	/// </summary>
	public void ClearKeyChain() {
		GlobalStorageController.Instance.LocalStorage.ClearKeyChain();
	}

	/// <summary>
	/// Setting active skin
	/// </summary>
	/// <param name="res">Request Result</param>
	private void SetGameSkin(bool res) {
		var skinName = res ? ResourceManager.GetGameSettings().GetCurrentTematicSkinName() : null;

		if (string.IsNullOrEmpty(skinName)) {
			skinName = "default";
		}

		// Enables only the skin whose name matches exactly; if no skin matches, all of them end up
		// hidden.
		foreach (var skinObject in SkinObjects) {
			skinObject.gObj.SetActive(skinObject.name.Equals(skinName));
		}
	}
}
