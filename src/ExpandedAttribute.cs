/*
 * Inspector property attribute with an optional hideName flag, which defaults to false.
 */
using UnityEngine;

public class ExpandedAttribute : PropertyAttribute
{
    public bool hideName;

    public ExpandedAttribute()
    {
    }

    public ExpandedAttribute(bool hideName)
    {
        this.hideName = hideName;
    }
}
