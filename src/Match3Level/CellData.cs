/*
 * Maps the XML attribute names of a level cell onto fields for XmlSerializer. Some field names
 * differ from their attribute, for example umbrellaColor is read from "umbC" and lizardColor from
 * "lizardCol", so renaming an attribute string breaks reading existing levels. An int attribute
 * that is not an integer makes deserialization fail.
 */
using System;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// One cell of a level grid, read from the attributes of a "Clmn" element: whether the cell
    /// exists and what it holds (chip, bomb, layers, substrates, walls). An absent attribute keeps
    /// the default here; -1 means "none" where 0 is a valid value.
    /// </summary>
    [Serializable]
    public class CellData
    {
        /// <summary>
        /// Stays false unless the attribute is present, so a column without "cell" is not part of
        /// the board.
        /// </summary>
        [XmlAttribute("cell")] public bool exists;
        [XmlAttribute("water")] public bool water;
        [XmlAttribute("birth")] public bool birth;
        /// <summary>
        /// -1 when the attribute is absent.
        /// </summary>
        [XmlAttribute("fruit")] public int fruit = -1;
        [XmlAttribute("star")] public bool star;
        [XmlAttribute("rock")] public int rock;
        [XmlAttribute("block")] public int block;
        /// <summary>
        /// -1 when absent; 0 is a real colour.
        /// </summary>
        [XmlAttribute("blockColor")] public int blockColor = -1;
        [XmlAttribute("gardenBox")] public int gardenBox;
        [XmlAttribute("fruitBox")] public int fruitBox = -1;
        [XmlAttribute("countFreeMoves")] public int countFreeMoves;
        [XmlAttribute("umbrella")] public int umbrella;
        /// <summary>
        /// Read from the short attribute "umbC".
        /// </summary>
        [XmlAttribute("umbC")] public int umbrellaColor = -1;
        [XmlAttribute("cellphoneLevel")] public int cellphoneLevel;
        [XmlAttribute("cellphoneColor")] public int cellphoneColor;
        [XmlAttribute("bombPower")] public int bombPower;
        [XmlAttribute("mud")] public int mud;
        [XmlAttribute("animalId")] public int animalId;
        [XmlAttribute("animalTarget")] public bool animalTarget;
        [XmlAttribute("animalRoadId")] public int animalRoadId;
        [XmlAttribute("alarmClock")] public int alarmClock = -1;
        [XmlAttribute("ladyBug")] public int ladyBug;
        [XmlAttribute("turtle")] public bool turtle;
        [XmlAttribute("moveRight")] public bool moveRight;
        [XmlAttribute("colors")] public string colors;
        /// <summary>
        /// A string of colour digits, in the same format ColorBottle.Initialize reads, for example
        /// "0,3".
        /// </summary>
        [XmlAttribute("cbId")] public string cbId;
        [XmlAttribute("cBCapacity")] public int cBCapacity;
        [XmlAttribute("lizardBirth")] public bool lizardBirth;
        [XmlAttribute("lizardExtBirth")] public bool lizardExtBirth;
        /// <summary>
        /// Read from "lizardCol"; -1 when absent.
        /// </summary>
        [XmlAttribute("lizardCol")] public int lizardColor = -1;
        [XmlAttribute("lizardStartColor")] public int lizardStartColor = -1;
        [XmlAttribute("iceberg")] public bool iceberg;
        [XmlAttribute("icebergMaxFreezeLevel")] public int icebergMaxFreezeLevel;
        [XmlAttribute("icebergBlockLevel")] public int icebergBlockLevel;
        [XmlAttribute("icebergSpawnCount")] public int icebergSpawnCount;
        [XmlAttribute("popcornSpawnCount")] public int popcornSpawnCount;
        [XmlAttribute("candle")] public bool candle;
        [XmlAttribute("toaster")] public bool toaster;
        [XmlAttribute("coffeeTray")] public bool coffeeTray;
        /// <summary>
        /// -1 when absent; 0 is a valid boat id.
        /// </summary>
        [XmlAttribute("boatId")] public int boatId = -1;
        [XmlAttribute("boatEnergy")] public int boatEnergy;
        [XmlAttribute("boatMoveSide")] public int boatMoveSide;
        [XmlAttribute("moss")] public bool moss;
        [XmlAttribute("mossSkinId")] public int mossSkinId;
        [XmlAttribute("locks")] public int locks;
        [XmlAttribute("soil")] public int soil;
        [XmlAttribute("ice")] public int ice;
        [XmlAttribute("yogurt")] public int yogurt;
        [XmlAttribute("snail")] public bool snail;
        [XmlAttribute("butterfly")] public bool butterfly;
        [XmlAttribute("whole")] public bool whole;
        [XmlAttribute("borderUp")] public bool borderUp;
        [XmlAttribute("borderDown")] public bool borderDown;
        [XmlAttribute("borderLeft")] public bool borderLeft;
        [XmlAttribute("borderRight")] public bool borderRight;
        [XmlAttribute("leaf")] public int leaf;
        [XmlAttribute("easterGrass")] public int easterGrass;
        [XmlAttribute("subId")] public int subId;
        [XmlAttribute("isColletor")] public bool isColletor;
        [XmlAttribute("streamCel")] public bool streamCel;
        [XmlAttribute("streamNum")] public int streamNum;
        [XmlAttribute("streamLenght")] public int streamLenght;
        [XmlAttribute("streamSide")] public int streamSide;
        [XmlAttribute("rabbitHole")] public int rabbitHole;
    }
}
