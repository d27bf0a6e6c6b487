using System.Xml.Linq;

namespace M3Creator
{
    /// <summary>A level editor tile whose attributes are edited and written to the level XML.</summary>
    public interface IAddAttribute
    {
        void AddAttributeToXML(XElement clmn, XmlAddAttribute attribute);
        void OnAttributeValueChanged(int attIndex, string value);
        XmlAddAttribute GetAttributeByIndex(int attIndex);
    }
}
