/*
 * Names one subclass of the tagged class; repeat the attribute once for each subclass.
 */
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class SubClassAttribute : Attribute
{
    public readonly Type subClassType;

    public SubClassAttribute(Type pSubClassType)
    {
        subClassType = pSubClassType;
    }
}
