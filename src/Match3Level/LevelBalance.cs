/*
 * XML-mapped balance and reward values for one level, read as attributes except the levelRewards
 * list of reward elements. Some attribute names differ from their fields: "file" fills levelId,
 * "value" fills count, "analyticCompl" fills levelComplexity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Match3Level
{
    [Serializable]
    public class LevelReward
    {
        [XmlAttribute("type")] 
        public CrossCurrency type;

        [XmlAttribute("value")] 
        public int count;
    }

    [Serializable]
    public class LevelBalance
    {
        [XmlAttribute("capacity")]
        public int capacity;

        [XmlAttribute("file")]
        public string levelId;

        [XmlAttribute("coins")]
        public int coins;

        [XmlAttribute("steps")]
        public int steps;

        [XmlAttribute("time")]
        public int time;

        /// <summary>
        /// With DefaultValue, XmlSerializer omits the attribute on write when the field is false,
        /// and a missing attribute reads as false.
        /// </summary>
        [XmlAttribute("withoutReward")]
        [DefaultValue(false)]
        public bool withoutReward;

        [XmlArray("levelRewards"), XmlArrayItem("reward")]
        public List<LevelReward> levelRewards;

        [DefaultValue(0), XmlAttribute("level_version")]
        public int level_version;

        [XmlAttribute("levelDate")]
        [DefaultValue(0)]
        public int levelDate;

        [XmlAttribute("analyticCompl")]
        [DefaultValue(0)]
        public int levelComplexity;
    }
}
