/*
 * Deserializes a root element whose Level child holds the FieldData.
 */
using System.Xml.Serialization;

namespace Match3Level {
    [XmlRoot("root")]
    public class LevelData  {
        [XmlElement("Level")]
        public FieldData levelData;
    }
}
