/*
 * Debug hooks for the mail system. One adds a mail by id. The other opens that mail's popup,
 * creating it from Resources/MailWindows under the GameUI window if it is not there yet, and
 * claims the mail when the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestRewardPopup : MonoBehaviour
{
	public void TestAddMail(string mailId)
	{
		MonoSingleton<GameController>.Instance.MailSystem.AddMail(mailId);
	}

	public void Test(string mailId)
	{
		var mail = MonoSingleton<GameController>.Instance.MailSystem.GetMailById(mailId);
		
		if (!UIMainController.Instance.HasWindow(mail.PrefabName))
		{
			var prefab = Resources.Load<GameObject>("MailWindows/" + mail.PrefabName);
			var gameUi = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
			gameUi.AddChildPopupByPrefab(prefab.GetComponent<UIBaseWindow>(), false);
		}

		UIMainController.Instance.GetWindow<UIBaseMailPopup>(mail.PrefabName).OpenMailPopup(mail, x => OnCloseMailPopupWindow(mail, x));
	}

	private void OnCloseMailPopupWindow(Mail mail, PopupCallbackParameters callbackParameters)
	{
		MonoSingleton<GameController>.Instance.MailSystem.ClaimMail(mail);
	}
}
