/*
 * Property attribute whose only data is the name of an ease parameter, held in easeParamName.
 */
using UnityEngine;

public class CustomCurvePropertyAttribute : PropertyAttribute
{
    public string easeParamName;
}
