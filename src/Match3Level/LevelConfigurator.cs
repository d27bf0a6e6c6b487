/*
 * Holds level balance data deserialized from XML under a "root" element, looked up by match-3 type
 * and promo type. LevelLoaderXML reads such a type from a file path or a stream with the same root
 * name.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Match3Engine;
using Match3Level;

namespace Match3Level {
    [Serializable]
    [XmlRoot("root")]
    public class LevelsBalance
    {
        [XmlArray("LevelGroupData"), XmlArrayItem("LevelGroup")]
        public LevelBalanceGroup[] groups;

        public LevelBalance GetLevelBalanceByLevelId(string levelId, Match3Type type, string promoType)
        {
            // When no group or level matches, First throws InvalidOperationException instead of
            // returning null.
            LevelBalance levelBalance = groups.Where(x => x.type == type && x.promoType == promoType).First().levels.First(x => x.levelId == levelId);
            if (levelBalance == null)
                return null;
            return levelBalance;
        }
        public LevelBalanceGroup GetGroupByType(Match3Type type, string promoType)
        {
            LevelBalanceGroup group = groups.First(x => x.type == type && x.promoType == promoType);
            if (group == null)
                return null;
            return group;
        }
    }
}

namespace Match3Engine
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	/// <summary>
	/// Each instance holds either a file name or a stream, never both. A null argument to either
	/// constructor throws ArgumentNullException.
	/// </summary>
	public sealed class LevelLoaderXML
	{
		private String _filename;
		private Stream _inputStream;

		public LevelLoaderXML(String filename)
		{
			if (filename == null)
                throw new ArgumentNullException("filename");

			this._filename = filename;
			this._inputStream = null;
		}
		public LevelLoaderXML(Stream stream)
		{
			if (stream == null)
                throw new ArgumentNullException("stream");

			this._filename = null;
			this._inputStream = stream;
		}

		public T Load<T>()
		{
            XmlRootAttribute attr = new XmlRootAttribute();
            attr.ElementName = "root";
            attr.IsNullable = true;
            XmlSerializer serializer = new XmlSerializer(typeof(T), attr);

            // With no stream given, the file is opened at load time.
            if (_inputStream == null)
			{
                _inputStream = new FileStream(_filename, FileMode.Open);
            }

			T result = (T)serializer.Deserialize(_inputStream);
			// The stream is closed after reading, including a stream supplied by the caller.
			_inputStream.Close();

			return result;
		}
	}
}
