/*
 * Notification element holding default and special icons plus a timer; clicking it fetches the
 * challenges progress popup from the UI controller and opens it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIChallengeNotificationElement : MonoBehaviour
{
    public Image defaultIcon;
    public Image specialIcon;
    public TextMeshProUGUI timerText;
    public UIUpdater timer;

    public void OnButtonClick()
    {
        UIChallengesProgressPopup popup = UIMainController.Instance.GetWindow<UIChallengesProgressPopup>(UINames.ChallengeProgressPopup);
        popup.OpenWindow();
    }
}
