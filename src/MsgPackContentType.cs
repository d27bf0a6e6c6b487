/*
 * Serializes requests to MessagePack and deserializes MessagePack responses, declaring
 * application/msgpack. Both directions create the shared serialization context on first use: data
 * member attributes select the fields, and enums are written as numbers. Streams are obtained
 * through two virtual methods, so subclasses can change how buffers are supplied. In debug mode
 * both payloads are logged as Base64.
 */
using System;
using System.IO;
using GameDevWare.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MsgPackContentType : IGameServerContentType
{
    private GameDevWare.Serialization.SerializationContext _serializationContext;

    public string GetContentTypeHeader()
    {
        return "application/msgpack";
    }

    public byte[] GetBytes<T>(T postData)
    {
        if (_serializationContext == null)
        {
            CreateSerializationContext();
        }

        MemoryStream memoryStream = GetMemoryStream();
        GameDevWare.Serialization.MsgPack.Serialize(postData, memoryStream, _serializationContext);
        // ToArray copies the written bytes, so the returned array stays valid even if the stream
        // is later reused.
        byte[] requestBytes = memoryStream.ToArray();
        
        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.Log("REQUEST BASE64 = "+Convert.ToBase64String(requestBytes));
        return requestBytes;
    }

    public string GetResponseString(WWW www)
    {
        // The body is binary, so fixed text is returned instead of decoded content.
        return "BINARY";
    }

    public T GetResponse<T>(WWW www)
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.Log("RESPONSE BASE64 = "+Convert.ToBase64String(www.bytes));

        if (_serializationContext == null)
        {
            CreateSerializationContext();
        }

        MemoryStream memoryStream = GetMemoryStream(www.bytes);
        return GameDevWare.Serialization.MsgPack.Deserialize<T>(memoryStream, _serializationContext);
    }

    private void CreateSerializationContext()
    {
        _serializationContext = new GameDevWare.Serialization.SerializationContext()
        {
            Options = SerializationOptions.SerializeDataMemberAttribute,
            EnumSerializerFactory = (Type enumType) => new GameDevWare.Serialization.Serializers.EnumNumberSerializer(enumType)
        };
    }

    protected virtual MemoryStream GetMemoryStream()
    {
        return new MemoryStream();
    }

    protected virtual MemoryStream GetMemoryStream(byte[] bytes)
    {
        return new MemoryStream(bytes);
    }
}
