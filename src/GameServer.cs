using System;
using System.Collections;
using Assets.Scripts.Network.GameServerInterfaces;
using M3Tournaments;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Client of the game server: the device's account (login), the server clock, the periodic check
/// (payments, inbox, tournaments), purchases, saves and Facebook requests, and the typed interfaces
/// (invites, push rewards, special events). Requests are POSTs of JSON to {base URL}v2/{path}; a
/// reply is {"status": "ok", "ts": server ms, "data": ...} or {"status": "error", "code", "message"}.
/// </summary>
public class GameServer : MonoSingleton<GameServer>
{
    private readonly GameServerTimer _timer = new GameServerTimer();
    private readonly IGameServerEventHandler _eventHandler = new GSEventHandler();
    private GameServerAccount _account;
    private PNGameServerInterface _pushRewards;
    private Coroutine _autoChecker;
    private bool _isOnline;

    public InviteGameServerInterface Invite { get; private set; }

    /// <summary>
    /// The player's account (null before any login on this device).
    /// </summary>
    public GameServerAccount Account
    {
        get { return _account; }
    }
    public SpecialEventsGameServerInterface SpecialEvents { get; private set; }
    public M3TournamentGameServerInterface M3Tournament { get; private set; }

    /// <summary>
    /// The server's id of this player: from the account, else the one stored by an earlier login.
    /// </summary>
    public string GetActualId
    {
        get { return _account != null ? _account.Id : PlayerPrefs.GetString(Constants.GetKeyGameId(), string.Empty); }
    }

    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        var api = new GameServerAPI();
        Invite = new InviteGameServerInterface(api);
        SpecialEvents = new SpecialEventsGameServerInterface(api);
        M3Tournament = new M3TournamentGameServerInterface(api);
        _pushRewards = new PNGameServerInterface(api);
        string id = PlayerPrefs.GetString(Constants.GetKeyGameId(), string.Empty);
        if (!string.IsNullOrEmpty(id))
        {
            _account = new GameServerAccount(id, PlayerPrefs.GetString(Constants.GetKeyGameToken(), string.Empty));
        }
    }

    public bool IsOnline()
    {
        return _isOnline;
    }

    public bool IsEverLogged()
    {
        return PlayerPrefs.HasKey(Constants.GetKeyGameId());
    }

    public GameServerTimerResult GetServerTime()
    {
        return _timer.GetCurrentServerTS();
    }

    public string[] GetCurrentABGroups()
    {
        return _account != null && _account.AB != null ? _account.AB : new string[0];
    }

    /// <summary>
    /// Logs the device in (with its stored token when there is one); the callback runs either way.
    /// </summary>
    public void TryLogin(Action callback)
    {
        var data = new JSONObject();
        data.AddField("device_id", AppUtils.GetDeviceId());
        data.AddField("platform", ConstantsNetwork.GetPlatformType());
        Post("login", data.ToString(), GameServerAuthType.Bearer, GameServerResponseDataType.JSONClass, response =>
        {
            if (response.status == GameServerResponseStatus.Ok)
            {
                _account = new GameServerAccount(SerializationUtils.Deserialize<LoginResponseDTO>(response.data.ToString()));
                PlayerPrefs.SetString(Constants.GetKeyGameId(), _account.Id);
                PlayerPrefs.SetString(Constants.GetKeyGameToken(), _account.Token);
                PlayerPrefs.Save();
            }
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Asks the server what is new (payments, gifts, requests, tournaments) for the event handler.
    /// </summary>
    public void CheckServer()
    {
        Post("check", null, GameServerAuthType.Bearer, GameServerResponseDataType.JSONClass, response =>
        {
            if (response.status == GameServerResponseStatus.Ok)
            {
                var checkData = SerializationUtils.Deserialize<CheckData>(response.data.ToString());
                _eventHandler.OnCheckDataReceived(checkData);
                _eventHandler.OnM3TournamentDataReceived(checkData.m3Tournaments);
            }
        });
    }

    /// <summary>
    /// Checks the server every interval seconds from now on (a new call replaces the old interval).
    /// </summary>
    public void EnableAutoChecker(int interval)
    {
        if (_autoChecker != null)
        {
            StopCoroutine(_autoChecker);
        }
        _autoChecker = StartCoroutine(AutoCheck(interval));
    }

    public void ValidatePurchase(JSONObject depositData, Action<ValidationResult> callback)
    {
        Post("payments.validate", depositData.ToString(), GameServerAuthType.Bearer, GameServerResponseDataType.JSONClass, response =>
        {
            switch (response.status)
            {
                case GameServerResponseStatus.Ok:
                    callback(response.data["test"].AsBool ? ValidationResult.SuccessTest : ValidationResult.Success);
                    break;
                case GameServerResponseStatus.GameError:
                    callback(ValidationResult.Failed);
                    break;
                default:
                    callback(ValidationResult.Error);
                    break;
            }
        });
    }

    /// <summary>
    /// Sends the save to the player's account; nothing is sent before a login.
    /// </summary>
    public void UploadSave(SavesData savesData)
    {
        if (_account == null)
        {
            return;
        }
        Post("saves.upload", SerializationUtils.Serialize(savesData), GameServerAuthType.Bearer, GameServerResponseDataType.Empty, null);
    }

    public void GetPNRewards(Action<PNRewardDTO[]> callback)
    {
        _pushRewards.GetPNRewards(callback);
    }

    /// <summary>
    /// A request made as the player's Facebook user.
    /// </summary>
    public void SendFBRequest(string method, JSONObject data, GameServerResponseDataType dataType, GameServerCallback callback = null)
    {
        Post(method, data != null ? data.ToString() : null, GameServerAuthType.Facebook, dataType, callback);
    }

    private IEnumerator AutoCheck(int interval)
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(interval);
            CheckServer();
        }
    }

    private void Post(string path, string json, GameServerAuthType authType, GameServerResponseDataType dataType, GameServerCallback callback)
    {
        StartCoroutine(PostRoutine(path, json, authType, dataType, callback));
    }

    private IEnumerator PostRoutine(string path, string json, GameServerAuthType authType, GameServerResponseDataType dataType, GameServerCallback callback)
    {
        var www = GameServerAPI.Send(path, json, _account, authType);
        yield return www;
        GameServerResponse response = ReadResponse(www, dataType);
        SetOnline(response.status != GameServerResponseStatus.WWWError);
        callback?.Invoke(response);
    }

    private GameServerResponse ReadResponse(WWW www, GameServerResponseDataType dataType)
    {
        var response = new GameServerResponse { dataType = dataType };
        JSONNode json = GameServerAPI.ReadStatus(www, response);
        if (json == null)
        {
            return response;
        }
        long serverTime;
        if (long.TryParse(json["ts"].Value, out serverTime))
        {
            _timer.UpdateServerTS(serverTime);
            _eventHandler.OnGameServerTimerUpdated();
        }
        if (response.status != GameServerResponseStatus.Ok)
        {
            return response;
        }
        if (dataType == GameServerResponseDataType.JSONClass)
        {
            response.data = json["data"].AsObject;
        }
        else if (dataType == GameServerResponseDataType.JSONArray)
        {
            response.arrayData = json["data"].AsArray;
        }
        return response;
    }

    private void SetOnline(bool isOnline)
    {
        if (_isOnline != isOnline)
        {
            _isOnline = isOnline;
            _eventHandler.ConnectionStatusChanged(isOnline);
        }
    }
}
