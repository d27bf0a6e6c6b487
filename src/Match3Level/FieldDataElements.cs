/*
 * Declares XML-serializable level description pieces: a row of cells, fruit chances, goals,
 * lizard, jam, colour bottle and butterfly settings. The XmlAttribute and XmlElement names map
 * level-file tags onto differently named fields, so a field's name is not the tag to look for in a
 * level file.
 */
using System;
using System.Xml.Serialization;

namespace Match3Level
{
    [Serializable]
    public class LineData
    {
        /// <summary>
        /// Массив клеток. Каждая клетка описывает свое состояние
        /// </summary>
        [XmlElement("Clmn")]
        public CellData[] cells = new CellData[0];

        /// <summary>
        /// Passes straight through to cells, so an index outside 0..Count-1 throws.
        /// </summary>
        public CellData this[int index]
        {
            get { return cells[index]; }
            set { cells[index] = value; }
        }

        public int Count
        {
            get { return cells.Length; }
        }
    }

    [Serializable]
    public class Fruits
    {
        [XmlAttribute("color")]
        public int num;
        [XmlAttribute("chance")]
        public string chances;
        /// <summary>
        /// Carries no XML attribute, so XmlSerializer reads and writes it as a child element named
        /// probability.
        /// </summary>
        public int probability;
    }

    [Serializable]
    public class Goal
    {
        [XmlAttribute("fruit")]
        public int colorId;

        [XmlAttribute("sum")]
        public int count;
        [XmlAttribute("chance")]
        public int chance;
        [XmlAttribute("max_on_field")]
        public int maxOnField;
        [XmlAttribute("gPriority")]
        public int goalPriority;
    }

    [Serializable]
    public class LizardSettings
    {
        [XmlAttribute("birth_delay")]
        public int bornMovesCount;

        [XmlAttribute("rebirth_delay")]
        public int rebornMovesCount;

        [XmlAttribute("goal")]
        public int squidLevelTarget;

        [XmlAttribute("max_on_field")]
        public int maxOnField;
        [XmlAttribute("gPriority")]
        public int goalPriority;
    }

    /// <summary>
    /// Inherits Goal's attribute mappings and adds goal as total and artSkinId.
    /// </summary>
    [Serializable]
    public class GoalJam : Goal
    {
        [XmlAttribute("goal")]
        public int total;

        [XmlAttribute("artSkinId")]
        public int artSkinId;
    }

    [Serializable]
    public class ColorBottleData
    {
        [XmlAttribute("x")]
        public int xPos;

        [XmlAttribute("y")]
        public int yPos;

        [XmlAttribute("capacity")]
        public int capacity;

        /// <summary>
        /// Each colorEnumeration child element supplies one array entry, with no wrapping element.
        /// </summary>
        [XmlElement("colorEnumeration")]
        public int[] colorEnumeration;

        [XmlAttribute("gPriority")]
        public int goalPriority;
    }

    [Serializable]
    public class ButterflySettings
    {
        [XmlAttribute("maxOnFieldCount")]
        public int maxOnFieldCount;

        [XmlAttribute("spawnStepDelay")]
        public int spawnStepDelay;

        [XmlAttribute("moveStepDelay")]
        public int moveStepDelay;

        /// <summary>
        /// XmlSerializer keeps this initializer when the attribute is missing, so an absent
        /// spawnCount reads as "1".
        /// </summary>
        [XmlAttribute("spawnCount")]
        public string spawnCount = "1";
    }
}
