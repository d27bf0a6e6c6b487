// Stand-in for GameDevWare.Serialization (not the real package): reads the tokens of a JSON text.
using System;
using System.Globalization;
using System.Text;

namespace GameDevWare.Serialization
{
    public class JsonStringReader : JsonReaderBase
    {
        private readonly string _json;
        private int _pos;

        public JsonStringReader(string json, SerializationContext context) : base(context)
        {
            _json = json ?? throw new ArgumentNullException("json");
            Tokenize();
        }

        private void Tokenize()
        {
            // Commas and colons are skipped like whitespace in this stub, so separators are never
            // checked and text such as [1 2] reads the same as [1,2]. A standard JSON reader, such
            // as the package's, rejects text like that.
            while (true)
            {
                while (_pos < _json.Length && (char.IsWhiteSpace(_json[_pos]) || _json[_pos] == ',' || _json[_pos] == ':')) _pos++;
                if (_pos >= _json.Length) return;
                var c = _json[_pos];
                switch (c)
                {
                    case '{': _pos++; Add(JsonToken.StartObject, null); break;
                    case '}': _pos++; Add(JsonToken.EndObject, null); break;
                    case '[': _pos++; Add(JsonToken.StartArray, null); break;
                    case ']': _pos++; Add(JsonToken.EndArray, null); break;
                    case '"':
                        var text = ReadString();
                        var next = _pos;
                        while (next < _json.Length && char.IsWhiteSpace(_json[next])) next++;
                        Add(next < _json.Length && _json[next] == ':' ? JsonToken.Member : JsonToken.StringLiteral, text);
                        break;
                    default:
                        var start = _pos;
                        while (_pos < _json.Length && "{}[],:\"".IndexOf(_json[_pos]) < 0 && !char.IsWhiteSpace(_json[_pos])) _pos++;
                        AddLiteral(_json.Substring(start, _pos - start));
                        break;
                }
            }
        }

        private void AddLiteral(string literal)
        {
            long integer;
            double real;
            if (literal == "null") Add(JsonToken.Null, null);
            else if (literal == "true" || literal == "false") Add(JsonToken.Boolean, literal == "true");
            else if (long.TryParse(literal, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer)) Add(JsonToken.Number, integer);
            else if (double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out real)) Add(JsonToken.Number, real);
            else throw new JsonSerializationException(string.Format("Unexpected '{0}' in JSON at {1}.", literal, _pos));
        }

        private string ReadString()
        {
            var sb = new StringBuilder();
            _pos++;
            while (true)
            {
                if (_pos >= _json.Length) throw new JsonSerializationException("Unterminated string literal in JSON.");
                var c = _json[_pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                var e = _json[_pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        sb.Append((char)int.Parse(_json.Substring(_pos, 4), NumberStyles.HexNumber));
                        _pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
