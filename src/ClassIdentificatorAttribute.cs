/*
 * Holds the integer id that SubClassSerializer writes before an object and uses to pick its type.
 */
using System;
 
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class ClassIdentificatorAttribute : Attribute
{
    public readonly int id;

    public ClassIdentificatorAttribute(int pid)
    {
        id = pid;
    }
}
