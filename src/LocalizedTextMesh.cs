/*
 * Sets the sibling TextMesh's text from the localized string for a key, once in Awake and again
 * whenever LocalizeTextMesh is called.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : MonoBehaviour
{
    public string keyValue;

    public void Awake()
    {
        LocalizeTextMesh(keyValue);
    }

    // Public functions

    public void LocalizeTextMesh(string keyValue)
    {
        // Only null is rejected; an empty key still goes to the lookup.
        if (keyValue == null)
        {
            Debug.LogError("Please set the KeyValue that should be used for this TextMesh (" + this.name + ")");
            return;
        }

        TextMesh textMesh = this.gameObject.GetComponent<TextMesh>();

        textMesh.text = Language.Get(keyValue);
    }
}
