/*
 * Static JSON helpers built on GameDevWare.Serialization. All calls share one
 * SerializationContext, created on first use with the default encoding and diagnostics suppressed.
 */
using System.Text;
using GameDevWare.Serialization;

public static class SerializationUtils
{
    private static SerializationContext _serializationContext;

    /// <summary>
    /// A string is returned unchanged rather than serialized; any other value goes through
    /// Serialize.
    /// </summary>
    public static string SerializeIfNotString<T>(T value)
    {
        if (value is string)
        {
            return value.ToString();
        }
			
        return Serialize(value);
    }

    public static string Serialize<T>(T value)
    {
        if (_serializationContext == null)
        {
            CreateSerializationContext();
        }

        return Json.SerializeToString(value, _serializationContext);
    }

    /// <summary>
    /// Clears and reuses the caller's StringBuilder, so its old contents are lost. The value is
    /// written as its static type T rather than its runtime type.
    /// </summary>
    public static string Serialize<T>(T value, StringBuilder sb)
    {
        if (_serializationContext == null)
        {
            CreateSerializationContext();
        }

        sb.Length = 0;
        var jsonWriter = new JsonStringBuilderWriter(sb, _serializationContext);
        jsonWriter.WriteValue(value, typeof(T));
        jsonWriter.Flush();
        return jsonWriter.ToString();
    }

    public static T Deserialize<T>(string value)
    {
        if (_serializationContext == null)
        {
            CreateSerializationContext();
        }
        return Json.Deserialize<T>(value, _serializationContext);
    }

    private static void CreateSerializationContext()
    {
        var context = new SerializationContext();
        context.Encoding = Json.DefaultEncoding;
        context.Options = SerializationOptions.SuppressDiagnostics;
        _serializationContext = context;
    }
}
