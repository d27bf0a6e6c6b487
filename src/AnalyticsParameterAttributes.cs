/*
 * Attributes read by reflection: one names the event for a class, the other names the parameter
 * for a field.
 */
using System;

public class AnalyticsEventNameAttribute : Attribute
{
    public readonly string name;

    public AnalyticsEventNameAttribute(string pName)
    {
        name = pName;
    }
}

public class AnalyticsParameterNameAttribute : Attribute
{
    public readonly string name;

    public AnalyticsParameterNameAttribute(string pName)
    {
        name = pName;
    }
}
