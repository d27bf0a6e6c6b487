// Stand-in for GameDevWare.Serialization (not the real package): writes JSON text into a StringBuilder.
using System;
using System.Globalization;
using System.Text;

namespace GameDevWare.Serialization
{
    public class JsonStringBuilderWriter : JsonWriterBase
    {
        private readonly StringBuilder _builder;

        public JsonStringBuilderWriter(StringBuilder builder, SerializationContext context) : base(context)
        {
            _builder = builder ?? throw new ArgumentNullException("builder");
        }

        public override void Flush()
        {
            var first = true;
            var afterMember = false;
            foreach (var token in Tokens)
            {
                switch (token.Key)
                {
                    case JsonToken.EndObject:
                    case JsonToken.EndArray:
                        _builder.Append(token.Key == JsonToken.EndObject ? '}' : ']');
                        first = false;
                        continue;
                    case JsonToken.Member:
                        if (!first) _builder.Append(',');
                        AppendString(token.Value.ToString());
                        _builder.Append(':');
                        afterMember = true;
                        continue;
                }
                if (!first && !afterMember) _builder.Append(',');
                first = false;
                afterMember = false;
                switch (token.Key)
                {
                    case JsonToken.StartObject: _builder.Append('{'); first = true; break;
                    case JsonToken.StartArray: _builder.Append('['); first = true; break;
                    case JsonToken.Null: _builder.Append("null"); break;
                    case JsonToken.Boolean: _builder.Append((bool)token.Value ? "true" : "false"); break;
                    case JsonToken.Number: _builder.Append(FormatNumber(token.Value)); break;
                    case JsonToken.DateTime: AppendString(((DateTime)token.Value).ToString("o", CultureInfo.InvariantCulture)); break;
                    default: AppendString((string)token.Value); break;
                }
            }
            Tokens.Clear();
        }

        public override string ToString()
        {
            return _builder.ToString();
        }

        private static string FormatNumber(object number)
        {
            if (number is float f) return f.ToString("R", CultureInfo.InvariantCulture);
            if (number is double d) return d.ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(number, CultureInfo.InvariantCulture);
        }

        private void AppendString(string value)
        {
            _builder.Append('"');
            foreach (var c in value)
            {
                switch (c)
                {
                    case '"': _builder.Append("\\\""); break;
                    case '\\': _builder.Append("\\\\"); break;
                    case '\n': _builder.Append("\\n"); break;
                    case '\r': _builder.Append("\\r"); break;
                    case '\t': _builder.Append("\\t"); break;
                    default:
                        if (c < ' ') _builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else _builder.Append(c);
                        break;
                }
            }
            _builder.Append('"');
        }
    }
}
