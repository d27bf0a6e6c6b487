/*
 * Base for style assets that each apply their formatting to a given TextMeshPro text element.
 */
using UnityEngine;
using TMPro;

public abstract class TextStyleBase : ScriptableObject
{
    public abstract void ApplyStyle(TMP_Text textElement);
}
