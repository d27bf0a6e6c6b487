/*
 * Shows or hides a badge for the notifier id set in the inspector. It asks GameController's
 * UINotifications to update the badge on enable and to mark it viewed on request, and both calls
 * return quietly when that manager is null.
 */
using UnityEngine;
using TMPro;

public class UINotification : MonoBehaviour {
    [SerializeField] private string _notifierId;
    [SerializeField] private GameObject _notifierGameObject;
    [SerializeField] private TMP_Text _number;

    public string Key {
        get {
            return _notifierId;
        }
    }

    public void UpdateGameObject() {
        if (MonoSingleton<GameController>.Instance.UINotifications == null) {
            return;
	    }

	    MonoSingleton<GameController>.Instance.UINotifications.UpdateNotifier(this);
	}
	
	public void OnEnable() {
        UpdateGameObject();
    }

    public void Activate(bool activate, int value = 1) {
        if (_notifierGameObject) {
			_notifierGameObject.SetActive(activate);
		}
        if (activate && _number) {
            // A value of one or less shows "!", and higher counts show the number, so 4 shows "4".
            _number.text = value <= 1 ? "!" : value.ToString();
        }
    }

    public void ViewNotifier() {
        if (MonoSingleton<GameController>.Instance.UINotifications == null) {
            return;
        }

        MonoSingleton<GameController>.Instance.UINotifications.ViewNotifier(this);
    }
	
	
}
