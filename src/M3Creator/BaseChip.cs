/*
 * Level-editor chip that writes its attributes into the level XML and lets the editor edit them by
 * index.
 */
using System.Xml.Linq;

namespace M3Creator
{
    /// <summary>A chip tile of the level editor; it carries its abilities like a cell.</summary>
    public class BaseChip : CellRoot, IAddAttribute
    {
        public virtual void AddAttributeToXML(XElement clmn, XmlAddAttribute attribute)
        {
            // An attribute without a name is not written.
            if (string.IsNullOrEmpty(attribute.attName))
                return;

            clmn.Add(new XAttribute(attribute.attName, attribute.attValue));
        }

        public virtual void OnAttributeValueChanged(int attIndex, string value)
        {
            attributes[attIndex].attValue = value;
        }

        public virtual XmlAddAttribute GetAttributeByIndex(int attIndex)
        {
            // Out-of-range or missing attributes give a new empty XmlAddAttribute, which
            // AddAttributeToXML then skips for having no name.
            if (attributes == null || attributes.Length < 1 || attIndex >= attributes.Length)
                return new XmlAddAttribute();

            return attributes[attIndex];
        }
    }
}
