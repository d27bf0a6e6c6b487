/*
 * Persistent singleton that answers whether the device has network reachability and whether the
 * game server reports itself online. CheckConnection is a coroutine that polls both every
 * DELAY_CHECK seconds. When their combined state flips, it notifies the active UI windows and logs
 * the new state.
 */
using System.Collections;
using UnityEngine;

public class ConnectionController : MonoSingleton<ConnectionController>
{
    private const int DELAY_CHECK = 3;

    private bool _prevConnectionStatus;

    protected override void Init()
    {
        base.Init();
        // Keeps the controller alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
    }

    public bool HasInetConnection(bool openPopUpIfNotReachable = false)
    {
        // Returns false only when the device reports no reachability while the server still
        // reports online; every other combination returns true.
        if(!IsInternetReachable() && IsGameConnectedToServer())
        {
            if(openPopUpIfNotReachable)
            {
                ManagerLocator.Get<IDialogManager>()
                        .OpenFromRes<BaseDialog>("LostConnectionDialog",
                            null,
                                    TypeMessage.ActionRequireNetwork);
            }
            return false;
        }
        return true;
    }

    public bool IsGameConnectedToServer()
    {
        return GameServer.Instance.IsOnline();
    }

    public bool IsInternetReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    private IEnumerator CheckConnection()
    {
        var delay = new WaitForSeconds(DELAY_CHECK);

        yield return delay;

        // The flag means both checks passed at the last report. If both checks fail at seed time,
        // the flag starts true, so the first loop pass flips it to false and reports false.
        _prevConnectionStatus = !IsInternetReachable() && !IsGameConnectedToServer();

        while(true)
        {
            if(IsInternetReachable() && IsGameConnectedToServer())
            {
                if(!_prevConnectionStatus)
                {
                    _prevConnectionStatus = !_prevConnectionStatus;

                    OnConnectionStatusChanged(_prevConnectionStatus);
                }
            }
            else if(_prevConnectionStatus)
            {
                _prevConnectionStatus = !_prevConnectionStatus;
                OnConnectionStatusChanged(_prevConnectionStatus);
            }
            yield return delay;
        }
    }

    private void OnConnectionStatusChanged(bool status)
    {
        if(UIMainController.HasInstance())
        {
            UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs()
            {
                eventType = UIEventType.TournamentUpdated
            });
        }
        Debug.LogError("Connection status: " + status);
    }
}
