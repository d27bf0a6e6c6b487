/*
 * Session history saved with two WebGL fields. Its serializer turns a string or null found in
 * place of the object into a fresh empty instance, so such a save still loads.
 */
using GameDevWare.Serialization;
using SimpleJSON;
using UnityEngine;

[TypeSerializer(typeof(SessionsHistorySerializer))]
public class SessionsHistory
{
    [ExtendedDataMember("webLastSid", null, DataMemberSerializationOptions.WriteRequired)]
    public string WebGLLastSessionId { get; set; }

    [ExtendedDataMember("webLastSave", null, DataMemberSerializationOptions.WriteRequired)]
    public int WebGLLastSaveTime { get; set; }

    public void Update()
    {
    }
}

public class SessionsHistorySerializer : ExtendedSaveItemSerializer<SessionsHistory>
{
    public override object Deserialize(IJsonReader reader)
    {
        if (reader.Token == JsonToken.StringLiteral || reader.Token == JsonToken.Null) return new SessionsHistory();

        return base.Deserialize(reader);
    }
}
