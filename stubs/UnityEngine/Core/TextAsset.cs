// Stand-in for Unity (not the engine): UnityEngine.TextAsset - a file's bytes and its text.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(string text) => _bytes = Encoding.UTF8.GetBytes(text ?? "");

        internal TextAsset(byte[] bytes) => _bytes = bytes;

        public byte[] bytes => _bytes;

        // Decoded as UTF-8 unless a byte order mark says otherwise.
        public string text => new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true).ReadToEnd();

        public override string ToString() => text;
    }
}
