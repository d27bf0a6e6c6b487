/*
 * Attribute that holds an array position, as LocationSaveItem2 properties use.
 */
using System;

public class SerializeArrayIndexAttribute : Attribute
{
    public readonly int index;

    public SerializeArrayIndexAttribute(int pIndex)
    {
        index = pIndex;
    }
}
