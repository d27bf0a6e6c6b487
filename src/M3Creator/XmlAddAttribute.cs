using System;

namespace M3Creator
{
    /// <summary>One attribute a tile writes on its level cell ("Clmn") element, as the editor shows it.</summary>
    [Serializable]
    public struct XmlAddAttribute
    {
        public string attName;
        public string attValue;
        public AttributeValueType valueType;
        public bool isEditable;
    }
}
