using System.Collections;
using System.Collections.Generic;
using System.Text;
using EncryptStringSample;
using SimpleJSON;

/// <summary>
/// Sends the typed interfaces' requests: a signed POST of the data as JSON to {base URL}v2/{path},
/// authorized as the given type (bearer by default) when credentials are given; the reply's "data" is
/// read into the response type.
/// </summary>
public class GameServerAPI
{
    public void Post<TPostData, TResponse>(GameServerPostRequest<TPostData, TResponse> request, IGameServerCredentials credentials = null, GameServerAuthType authType = GameServerAuthType.Bearer)
    {
        GameServer.Instance.StartCoroutine(PostRoutine(request, credentials, authType));
    }

    private IEnumerator PostRoutine<TPostData, TResponse>(GameServerPostRequest<TPostData, TResponse> request, IGameServerCredentials credentials, GameServerAuthType authType)
    {
        var www = Send(request.path, request.postData == null ? null : SerializationUtils.SerializeIfNotString(request.postData), credentials, authType);
        yield return www;
        var response = ReadResponse<TResponse>(www);
        if (request.callback != null)
        {
            request.callback(response);
        }
    }

    /// <summary>
    /// Starts the signed POST of json ("{}" when null) to {base URL}v2/{path}.
    /// </summary>
    public static UnityEngine.WWW Send(string path, string json, IGameServerCredentials credentials, GameServerAuthType authType)
    {
        byte[] body = Encoding.UTF8.GetBytes(json ?? "{}");
        var headers = new Dictionary<string, string>
        {
            { "Content-Type", "application/json" },
            { "X-Signature", StringCipher.ComputeHmac(body, ConstantsNetwork.GetServerKeyBytes()) }
        };
        if (credentials != null && credentials.IsAuthorized(authType))
        {
            headers.Add("Authorization", credentials.GetAuthorizationString(authType));
        }
        return new UnityEngine.WWW(ConstantsNetwork.GetBaseURL() + "v2/" + path, body, headers);
    }

    /// <summary>
    /// Sets the response's status (Ok, or the error) from the reply; returns the parsed reply, or null
    /// when there is none (a transport or parse error).
    /// </summary>
    public static JSONNode ReadStatus(UnityEngine.WWW www, GameServerResponse response)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            response.status = GameServerResponseStatus.WWWError;
            response.gameErrorMessage = www.error;
            return null;
        }
        response.responseString = www.text;
        JSONNode json;
        try
        {
            json = JSONNode.Parse(www.text);
        }
        catch (System.Exception)
        {
            json = null;
        }
        if (json == null)
        {
            response.status = GameServerResponseStatus.ParseError;
            return null;
        }
        if (json["status"].Value != "ok")
        {
            response.status = GameServerResponseStatus.GameError;
            response.errorCode = json["code"].AsInt;
            response.gameErrorMessage = json["message"].Value;
        }
        else
        {
            response.status = GameServerResponseStatus.Ok;
        }
        return json;
    }

    private static GameServerResponse<T> ReadResponse<T>(UnityEngine.WWW www)
    {
        var response = new GameServerResponse<T>();
        var json = ReadStatus(www, response);
        if (json == null || response.status != GameServerResponseStatus.Ok)
        {
            return response;
        }
        try
        {
            response.value = SerializationUtils.Deserialize<T>(json["data"].ToString());
        }
        catch (System.Exception)
        {
            response.status = GameServerResponseStatus.ParseError;
        }
        return response;
    }
}
