// Stand-in for GameDevWare.Serialization (not the real package): reads the tokens of one MessagePack value.
using System;
using System.IO;
using System.Text;

namespace GameDevWare.Serialization
{
    public class MsgPackReader : JsonReaderBase
    {
        private readonly Stream _stream;

        public MsgPackReader(Stream stream, SerializationContext context) : base(context)
        {
            _stream = stream ?? throw new ArgumentNullException("stream");
            ReadValue(false);
        }

        private void ReadValue(bool asMember)
        {
            var code = ReadByte();
            if (code <= 0x7f) AddNumber((long)code, asMember);
            else if (code <= 0x8f) ReadMap(code & 0x0f);
            else if (code <= 0x9f) ReadArray(code & 0x0f);
            else if (code <= 0xbf) AddString(ReadUtf8(code & 0x1f), asMember);
            else if (code >= 0xe0) AddNumber((long)(sbyte)code, asMember);
            else switch (code)
            {
                case 0xc0: Add(JsonToken.Null, null); break;
                case 0xc2: Add(JsonToken.Boolean, false); break;
                case 0xc3: Add(JsonToken.Boolean, true); break;
                case 0xca: AddNumber(BitConverter.UInt32BitsToSingle((uint)ReadBigEndian(4)), asMember); break;
                case 0xcb: AddNumber(BitConverter.UInt64BitsToDouble(ReadBigEndian(8)), asMember); break;
                case 0xcc: AddNumber((long)ReadBigEndian(1), asMember); break;
                case 0xcd: AddNumber((long)ReadBigEndian(2), asMember); break;
                case 0xce: AddNumber((long)ReadBigEndian(4), asMember); break;
                case 0xcf:
                    var unsigned = ReadBigEndian(8);
                    AddNumber(unsigned > long.MaxValue ? (object)unsigned : (long)unsigned, asMember);
                    break;
                case 0xd0: AddNumber((long)(sbyte)ReadBigEndian(1), asMember); break;
                case 0xd1: AddNumber((long)(short)ReadBigEndian(2), asMember); break;
                case 0xd2: AddNumber((long)(int)ReadBigEndian(4), asMember); break;
                case 0xd3: AddNumber((long)ReadBigEndian(8), asMember); break;
                case 0xd9: AddString(ReadUtf8((int)ReadBigEndian(1)), asMember); break;
                case 0xda: AddString(ReadUtf8((int)ReadBigEndian(2)), asMember); break;
                case 0xdb: AddString(ReadUtf8((int)ReadBigEndian(4)), asMember); break;
                case 0xdc: ReadArray((int)ReadBigEndian(2)); break;
                case 0xdd: ReadArray((int)ReadBigEndian(4)); break;
                case 0xde: ReadMap((int)ReadBigEndian(2)); break;
                case 0xdf: ReadMap((int)ReadBigEndian(4)); break;
                // The MessagePack bin and ext format codes (0xc4 to 0xc9 and 0xd4 to 0xd8) end up
                // here and throw in this stub. A full MessagePack reader decodes those formats.
                default: throw new JsonSerializationException(string.Format("Unknown MessagePack format code 0x{0:x2}.", code));
            }
        }

        private void ReadMap(int count)
        {
            Add(JsonToken.StartObject, null);
            for (var i = 0; i < count; i++)
            {
                ReadValue(true);
                ReadValue(false);
            }
            Add(JsonToken.EndObject, null);
        }

        private void ReadArray(int count)
        {
            Add(JsonToken.StartArray, null);
            for (var i = 0; i < count; i++) ReadValue(false);
            Add(JsonToken.EndArray, null);
        }

        private void AddNumber(object number, bool asMember)
        {
            if (asMember) Add(JsonToken.Member, Convert.ToString(number, System.Globalization.CultureInfo.InvariantCulture));
            else Add(JsonToken.Number, number);
        }

        private void AddString(string value, bool asMember)
        {
            Add(asMember ? JsonToken.Member : JsonToken.StringLiteral, value);
        }

        private string ReadUtf8(int length)
        {
            var bytes = new byte[length];
            var read = 0;
            while (read < length)
            {
                var n = _stream.Read(bytes, read, length - read);
                if (n <= 0) throw new JsonSerializationException("Unexpected end of MessagePack stream.");
                read += n;
            }
            return Encoding.UTF8.GetString(bytes);
        }

        private int ReadByte()
        {
            var b = _stream.ReadByte();
            if (b < 0) throw new JsonSerializationException("Unexpected end of MessagePack stream.");
            return b;
        }

        private ulong ReadBigEndian(int size)
        {
            ulong value = 0;
            for (var i = 0; i < size; i++) value = (value << 8) | (uint)ReadByte();
            return value;
        }
    }
}
