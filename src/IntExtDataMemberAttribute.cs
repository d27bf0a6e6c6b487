using System;

/// <summary>
/// short name data member
/// </summary>
public class IntExtDataMemberAttribute : Attribute
{
    /// <summary>
    /// Short member name used in place of the field name.
    /// </summary>
    public readonly string name;

    public IntExtDataMemberAttribute(string pName)
    {
        this.name = pName;
    }
}
