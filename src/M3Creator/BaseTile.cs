using UnityEngine;

namespace M3Creator
{
    /// <summary>A tile of the level editor: its id, its art and the attributes it writes to the level.</summary>
    public class BaseTile : MonoBehaviour
    {
        public int id;
        public ArtRoot artRoot;
        public XmlAddAttribute[] attributes = new XmlAddAttribute[0];

        /// <summary>Called once the tile has its art and attributes.</summary>
        public virtual void Initialize() { }

        /// <summary>Index of the attribute with this XML name, or -1.</summary>
        public int GetAttributeIndexByName(string attName)
        {
            return attributes == null ? -1 : System.Array.FindIndex(attributes, a => a.attName == attName);
        }
    }
}
