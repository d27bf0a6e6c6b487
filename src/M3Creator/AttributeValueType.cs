namespace M3Creator
{
    /// <summary>How the level editor edits an attribute: a toggle, a number or text.</summary>
    public enum AttributeValueType
    {
        Bool,
        Int,
        String
    }
}
