/*
 * Encodes request bodies as UTF-8 JSON and decodes UTF-8 response bodies, with no content type
 * header of its own.
 */
using System.Text;
using GameDevWare.Serialization;
using UnityEngine;

public class JsonContentType : IGameServerContentType
{
    public string GetContentTypeHeader()
    {
        return null;
    }

    public byte[] GetBytes<T>(T postData)
    {
        // A null body is sent as the empty object "{}".
        return Encoding.UTF8.GetBytes(postData != null ? SerializationUtils.SerializeIfNotString(postData) : "{}");
    }

    public string GetResponseString(WWW www)
    {
        return Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
    }

    public T GetResponse<T>(WWW www)
    {
        return SerializationUtils.Deserialize<T>(Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length));
    }
}
