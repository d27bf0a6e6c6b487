/*
 * Badge showing a pending lives-message count; clicking it opens the lives inbox.
 */
using TMPro;
using UnityEngine;

public class UIHeartsNotificationElement : MonoBehaviour
{
    public TMP_Text heartsMessagesTextElement;

    public void UpdateElement(int count)
    {
        // A zero or negative count hides the whole object, and HideElement relies on this by
        // passing 0.
        if (count > 0)
        {
            gameObject.SetActive(true);
            heartsMessagesTextElement.text = count.ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void HideElement()
    {
        UpdateElement(0);
    }

    public void OnButtonClick()
    {
		ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("LivesInboxDialog", null);
	}
}
