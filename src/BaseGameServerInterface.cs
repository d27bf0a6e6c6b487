using System;
using UnityEngine;

/// <summary>
/// Base of the game server's typed interfaces: posts through the shared API as the player's stored
/// account and hands a reply's value, or null on failure, to the caller.
/// </summary>
public abstract class BaseGameServerInterface
{
    protected BaseGameServerInterface(GameServerAPI api)
    {
        API = api;
    }

    protected GameServerAPI API { get; private set; }

    /// <summary>
    /// The player's account: the login's, with its session, else the one the last login stored on this device.
    /// </summary>
    protected IGameServerCredentials CurrentCredentials
    {
        get { return GameServer.Instance.Account; }
    }

    protected void OnResponse<T>(GameServerResponse<T> response, Action<T> callback)
    {
        if (callback != null)
        {
            callback(response.status == GameServerResponseStatus.Ok ? response.value : default(T));
        }
    }

    protected void DebugRequest<TPostData, TResponse>(string name, GameServerPostRequest<TPostData, TResponse> request)
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log(string.Format("GameServer {0}: {1} {2}", name, request.path, SerializationUtils.SerializeIfNotString(request.postData)));
        }
    }
}
