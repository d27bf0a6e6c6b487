using System;
using System.Xml.Serialization;
using Match3Engine;

namespace Match3Level
{
    /// <summary>The balance of the levels of one match-3 type and promo (LevelsBalance.xml).</summary>
    [Serializable]
    public class LevelBalanceGroup
    {
        [XmlAttribute("type")]
        public Match3Type type;

        [XmlAttribute("promoType")]
        public string promoType;

        [XmlElement("Level")]
        public LevelBalance[] levels;
    }
}
