/*
 * XML-mapped match-3 level layout: Row elements of cells, fruit types, numbered and star goals,
 * goals and settings for individual mechanics, and color bottle entries. LevelId and fixedTasks
 * carry no XML attributes, so they map to elements named after the fields.
 */
using System.Xml.Serialization;

namespace Match3Level
{
    public class FieldData
    {
        public string LevelId;
        public bool fixedTasks;

        [XmlAttribute("complexity")]
        public int complexity;

        [XmlElement("Row")]
        public LineData[] lines;

        [XmlArray("Fruits"), XmlArrayItem("fruit")]
        public Fruits[] fruits;

        [XmlElement("Goal1")]
        public Goal goal1;

        [XmlElement("Goal2")]
        public Goal goal2;

        [XmlElement("StarGoal1")]
        public Goal starGoal1;

        [XmlElement("StarGoal2")]
        public Goal starGoal2;

        [XmlElement("TurtleGoal")] public Goal turtleGoal;

        [XmlElement("SnailGoal")] public Goal snailGoal;

        [XmlElement("UmbrellaGoal")] public Goal umbrellaGoal;

        [XmlElement("CellphoneGoal")] public Goal cellphoneGoal;

        [XmlElement("FruitsBasketGoal")]  public Goal fruitsBasketGoal;

        [XmlElement("Nuts")] public Goal nuts;

        [XmlElement("Shovel")] public Goal shovel;

        [XmlElement("Jam")] public GoalJam jam;

        [XmlElement("LizardSettings")] public LizardSettings lizardSettings;

        [XmlElement("ButterflySettings")] public ButterflySettings butterflySettings;

        [XmlArray("ColorBottleSettings"), XmlArrayItem("ColorBottle")] public ColorBottleData[] colorBottles;

        public int width
        {
            // Assumes at least one row, and that the first row's length holds for all rows.
            get { return lines[0].Count; }
        }

        public int height
        {
            get { return lines.Length; }
        }

        public CellData GetCell(int x, int y)
        {
            // Row first, then column: GetCell(2, 0) reads the third cell of the first Row.
            return lines[y].cells[x];
        }
    }
}
