/*
 * Persistent singleton that connects the DevToDev PushManager to the game; in Start, it registers
 * the sender id and four callbacks and applies the enabled setting. Incoming push data is logged
 * and copied into an in-memory list that callers read and clear. The push's optional reward token
 * is forwarded to the event handler, as are token results and errors. The enabled choice is stored
 * in PlayerPrefs, but while IsPushesConfigurable returns false, pushes count as enabled and no
 * configuration is asked for.
 */
using System.Collections.Generic;
using System.Linq;
using DevToDev;
using UnityEngine;

public class RemoteNotifications : MonoSingleton<RemoteNotifications>
{
    private IRemoteNotificationsEventHandler _eventHandler;

    public enum PushNotificationsAvailability
    {
        Unknown,
        Enabled,
        Disabled
    }

    public const string KEY_PUSHES_ENABLED = "FYPushesEnabled";

    public const string FCM_SENDER_ID = "YOUR_FCM_SENDER_ID";

    /// <summary>
    /// Holds one copied dictionary per received push until ClearPNData runs; ReadPNData hands out
    /// this same list, not a copy.
    /// </summary>
    private List<IDictionary<string, string>> _list = new List<IDictionary<string, string>>();

    public IEnumerable<IDictionary<string, string>> ReadPNData()
    {
        return _list;
    }

    public void ClearPNData()
    {
        _list.Clear();
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object, the target of the registered callbacks, alive across
    /// scene loads.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        _eventHandler = new GSRemoteNotificationsEventHandler();

        PushManager.FirebaseSenderId = FCM_SENDER_ID;
        PushManager.PushReceived = PushReceived;
        PushManager.PushOpened = PushOpened;
        PushManager.PushTokenFailed = OnPushTokenFailed;
        PushManager.PushTokenReceived = OnPushTokenReceived;

        var pushesEnable = IsPushesEnabled();
        Debug.Log($"RemoteNotifications::Start isPushesEnabled = {pushesEnable}");
        PushManager.PushNotificationsEnabled = pushesEnable;
    }

    /// <summary>
    /// Runs the same path as a real push, including storing the data and forwarding any reward
    /// token.
    /// </summary>
    public void TestPushReceived(IDictionary<string, string> pushAdditionalData)
    {
        PushReceived(pushAdditionalData);
    }

    public bool IsPushesConfigurable()
    {
        return false; // always on
    }

    public bool IsPushesEnabled()
    {
        if (!IsPushesConfigurable())
            return true;
        return PlayerPrefs.HasKey(KEY_PUSHES_ENABLED) && PlayerPrefs.GetInt(KEY_PUSHES_ENABLED) > 0;
    }

    public bool IsConfigurationRequired()
    {
        if (!IsPushesConfigurable())
            return false;
        return !PlayerPrefs.HasKey(KEY_PUSHES_ENABLED);
    }

    /// <summary>
    /// Stores 1 or -1 rather than deleting the key, so HasKey still tells a recorded choice apart
    /// from no choice.
    /// </summary>
    public void SetPushesEnabled(bool value)
    {
        PlayerPrefs.SetInt(KEY_PUSHES_ENABLED, value ? 1 : -1);
        Debug.Log($"RemoteNotifications::SetPushes isPushesEnabled = {value}");
        PushManager.PushNotificationsEnabled = value;
    }

    public PushNotificationsAvailability GetPushesAvailability()
    {
        return PushNotificationsAvailability.Unknown;
    }

    /// <summary>
    /// Only an Accepted callback enables pushes; any other callback type disables them.
    /// </summary>
    public void OnPushesPopupCallback(PopupCallbackParameters obj)
    {
        SetPushesEnabled(obj.CallbackType == PopupCallbackType.Accepted);
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackPNPopup(obj.CallbackType == PopupCallbackType.Accepted);
        }
    }

    private void PushReceived(IDictionary<string, string> pushAdditionalData)
    {
        Debug.Log("RemoteNotifications::PushReceived");

        Debug.Log("data:");

        foreach (var kv in pushAdditionalData)
        {
            Debug.Log("  " + kv.Key + ": " + kv.Value);
        }

        // ToDictionary makes an independent copy, so later changes to the incoming dictionary do
        // not alter the stored entry.
        _list.Add(pushAdditionalData.ToDictionary(x => x.Key, x => x.Value));

        // The reward token is optional; null is forwarded when the push lacks reward_token.
        string token = null;
        if (pushAdditionalData.ContainsKey("reward_token"))
        {
            token = pushAdditionalData["reward_token"];
        }

        // _eventHandler stays null until Start runs, which is why this call and the token
        // callbacks check it first.
        if (_eventHandler != null)
        {
            _eventHandler.OnPNReceived(token);
        }
    }

    private void PushOpened(PushMessage pushMessage, ActionButton actionButton)
    {
        Debug.Log("RemoteNotifications::PushOpened");
    }

    private void OnPushTokenFailed(string error)
    {
        Debug.Log("RemoteNotifications::OnPushTokenFailed " + error);
        if (_eventHandler != null)
        {
            _eventHandler.OnPNTokenError(error);
        }
    }

    private void OnPushTokenReceived(string pushToken)
    {
        Debug.Log("RemoteNotifications::OnPushTokenReceived " + pushToken);
        if (_eventHandler != null)
        {
            _eventHandler.OnPNTokenReceived(pushToken);
        }
    }
}
