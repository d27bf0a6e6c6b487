using System;

/// <summary>
/// short name data member
/// </summary>
public class BoolExtDataMemberAttribute : Attribute
{
    /// <summary>
    /// Short member name used in place of the field name.
    /// </summary>
    public readonly string name;

    public BoolExtDataMemberAttribute(string pName)
    {
        this.name = pName;
    }
}
