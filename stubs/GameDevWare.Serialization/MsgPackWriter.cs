// Stand-in for GameDevWare.Serialization (not the real package): encodes the written tokens as MessagePack.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace GameDevWare.Serialization
{
    public class MsgPackWriter : JsonWriterBase
    {
        private readonly Stream _stream;

        public MsgPackWriter(Stream stream, SerializationContext context) : base(context)
        {
            _stream = stream ?? throw new ArgumentNullException("stream");
        }

        public override void Flush()
        {
            for (var i = 0; i < Tokens.Count; i++)
            {
                var token = Tokens[i];
                switch (token.Key)
                {
                    case JsonToken.StartObject: WriteHeader(CountItems(i), 0x80, 0xde); break;
                    case JsonToken.StartArray: WriteHeader(CountItems(i), 0x90, 0xdc); break;
                    case JsonToken.EndObject:
                    case JsonToken.EndArray: break;
                    case JsonToken.Null: _stream.WriteByte(0xc0); break;
                    case JsonToken.Boolean: _stream.WriteByte((bool)token.Value ? (byte)0xc3 : (byte)0xc2); break;
                    case JsonToken.DateTime: WriteString(((DateTime)token.Value).ToString("o", CultureInfo.InvariantCulture)); break;
                    case JsonToken.Number: WriteNumber(token.Value); break;
                    default: WriteString((string)token.Value); break;
                }
            }
            Tokens.Clear();
            _stream.Flush();
        }

        // Members of an object, or values of an array, directly inside the container starting at index.
        private int CountItems(int index)
        {
            var isObject = Tokens[index].Key == JsonToken.StartObject;
            var depth = 0;
            var count = 0;
            for (var i = index + 1; ; i++)
            {
                var token = Tokens[i].Key;
                if (token == JsonToken.EndObject || token == JsonToken.EndArray)
                {
                    if (depth-- == 0) return count;
                    continue;
                }
                if (depth == 0 && (isObject ? token == JsonToken.Member : true)) count++;
                if (token == JsonToken.StartObject || token == JsonToken.StartArray) depth++;
            }
        }

        private void WriteHeader(int count, int fixCode, int code16)
        {
            if (count < 16) _stream.WriteByte((byte)(fixCode | count));
            else if (count <= ushort.MaxValue) WriteBigEndian(code16, (ulong)count, 2);
            else WriteBigEndian(code16 + 1, (ulong)count, 4);
        }

        private void WriteNumber(object number)
        {
            if (number is float f)
            {
                WriteBigEndian(0xca, BitConverter.SingleToUInt32Bits(f), 4);
                return;
            }
            if (number is double d)
            {
                WriteBigEndian(0xcb, BitConverter.DoubleToUInt64Bits(d), 8);
                return;
            }
            if (number is ulong u && u > long.MaxValue)
            {
                WriteBigEndian(0xcf, u, 8);
                return;
            }
            var value = Convert.ToInt64(number, CultureInfo.InvariantCulture);
            if (value >= 0)
            {
                if (value < 128) _stream.WriteByte((byte)value);
                else if (value <= byte.MaxValue) WriteBigEndian(0xcc, (ulong)value, 1);
                else if (value <= ushort.MaxValue) WriteBigEndian(0xcd, (ulong)value, 2);
                else if (value <= uint.MaxValue) WriteBigEndian(0xce, (ulong)value, 4);
                else WriteBigEndian(0xcf, (ulong)value, 8);
            }
            else if (value >= -32) _stream.WriteByte((byte)(sbyte)value);
            else if (value >= sbyte.MinValue) WriteBigEndian(0xd0, (ulong)value, 1);
            else if (value >= short.MinValue) WriteBigEndian(0xd1, (ulong)value, 2);
            else if (value >= int.MinValue) WriteBigEndian(0xd2, (ulong)value, 4);
            else WriteBigEndian(0xd3, (ulong)value, 8);
        }

        private void WriteString(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length < 32) _stream.WriteByte((byte)(0xa0 | bytes.Length));
            else if (bytes.Length <= byte.MaxValue) WriteBigEndian(0xd9, (ulong)bytes.Length, 1);
            else if (bytes.Length <= ushort.MaxValue) WriteBigEndian(0xda, (ulong)bytes.Length, 2);
            else WriteBigEndian(0xdb, (ulong)bytes.Length, 4);
            _stream.Write(bytes, 0, bytes.Length);
        }

        private void WriteBigEndian(int code, ulong value, int size)
        {
            _stream.WriteByte((byte)code);
            for (var shift = (size - 1) * 8; shift >= 0; shift -= 8)
                _stream.WriteByte((byte)(value >> shift));
        }
    }
}
