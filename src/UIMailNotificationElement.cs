/*
 * List entry for a mail notification. SetMail shows the mail's icon from the "uibundle" asset
 * bundle. A click opens the mail's popup window, first creating it from a Resources prefab when
 * the window does not exist yet. Closing the popup claims the mail. SetMailCount shows a counter
 * only for two or more mails.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIMailNotificationElement : MonoBehaviour
{
	public Image mainImage;
	public Button button;
	public TextMeshProUGUI mailCountT;

	/// <summary>
	/// Set by SetMail; OnButtonClick depends on it being set first.
	/// </summary>
	private Mail _mail;

	public void SetMail(Mail mail)
	{
		_mail = mail;

		// With an empty icon name, the image keeps its current sprite.
		if (!string.IsNullOrEmpty(_mail.IconName))
		{
			mainImage.sprite =
				MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("uibundle", _mail.IconName);
			mainImage.SetNativeSize();
		}
	}

	public void OnButtonClick()
	{
		// The popup is created from Resources/MailWindows plus the prefab name on first use only;
		// later clicks reuse the existing window.
		if (!UIMainController.Instance.HasWindow(_mail.PrefabName))
		{
			GameObject prefab = Resources.Load<GameObject>("MailWindows/" + _mail.PrefabName);
			var gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
			gameUI.AddChildPopupByPrefab(prefab.GetComponent<UIBaseWindow>(), false);
		}

		// The window is looked up by the same prefab name it was added under.
		UIMainController.Instance.GetWindow<UIBaseMailPopup>(_mail.PrefabName)
			.OpenMailPopup(_mail, OnCloseMailPopupWindow);
	}

	/// <summary>
	/// The mail is claimed when its popup closes.
	/// </summary>
	private void OnCloseMailPopupWindow(PopupCallbackParameters obj)
	{
		if (_mail != null)
		{
			MonoSingleton<GameController>.Instance.MailSystem.ClaimMail(_mail, false);
		}
	}

	public void SetMailCount(int count)
	{
		// A single mail shows no counter. For example, count 1 hides the label, while count 3
		// shows "3".
		if (count < 2)
		{
			mailCountT.gameObject.SetActive(false);
		}
		else
		{
			mailCountT.text = count.ToString();
			mailCountT.gameObject.SetActive(true);
		}
	}
}
