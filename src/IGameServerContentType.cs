/*
 * Gives a content type header, encodes request bodies, and decodes WWW responses.
 */
using UnityEngine;

public interface IGameServerContentType
{
    string GetContentTypeHeader();
    byte[] GetBytes<T>(T postData);
    string GetResponseString(WWW www);
    T GetResponse<T>(WWW www);
}
