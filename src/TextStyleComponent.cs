/*
 * Applies a text style asset to this object's TMP text, or to every active TMP text beneath it. It
 * remembers whether the inactive style was applied last, so ApplyStyle repeats that choice. The
 * active style is the assigned asset or, if none is assigned, one loaded by name from
 * StylesTemplates; the inactive style is always loaded by name.
 */
using UnityEngine;
using TMPro;

public class TextStyleComponent : MonoBehaviour
{
    public bool applyOnAwake;
    public bool applyToChilds;
    public string styleName;
    public TextStyleBase textStyle;

    [SerializeField]
    private string _notActiveStyleName;


    TextStyleBase _cachedStyle;

    /// <summary>
    /// Set only once the inactive style has been found and applied; ApplyActiveStyle clears it.
    /// </summary>
    bool _disabledStyle;

    private void Awake()
    {
        if (applyOnAwake)
        {
            ApplyStyle();
        }
    }

    [ContextMenu("Apply Style")]
    public void ApplyStyle()
    {
        if (_disabledStyle)
        {
            ApplyNotActiveStyle();
        }
        else
        {
            ApplyActiveStyle();
        }
    }

    [ContextMenu("Apply Not Active Style")]
    public void ApplyNotActiveStyle()
    {
        TextStyleBase style = ResourceManager.GetResource<TextStyleBase>("TextStyles/StylesTemplates", _notActiveStyleName);
        // If the inactive style is missing, the text and the flag are left as they were.
        if (style != null)
        {
            _disabledStyle = true;

            if (applyToChilds)
            {
                // Includes this object's own text but skips inactive children.
                var children = GetComponentsInChildren<TMP_Text>();
                for (int i = 0; i < children.Length; i++)
                {
                    style.ApplyStyle(children[i]);
                }
            }
            else
            {
                style.ApplyStyle(GetComponent<TMP_Text>());
            }
        }
    }

    [ContextMenu("Apply Active Style")]
    public void ApplyActiveStyle()
    {
        _disabledStyle = false;
        // ?? checks the C# reference, not Unity's destroyed-object test, so any non-null field
        // value is used instead of the by-name lookup.
        _cachedStyle = textStyle ?? ResourceManager.GetResource<TextStyleBase>("TextStyles/StylesTemplates", styleName);
        // When applyToChilds is set, _cachedStyle must be non-null, because the loop uses it
        // without a check.
        if (applyToChilds)
        {
            var children = GetComponentsInChildren<TMP_Text>();
            for (int i = 0; i < children.Length; i++)
            {
                _cachedStyle.ApplyStyle(children[i]);
            }
        }
        else
        {
            if (_cachedStyle == null)
            {
                Debug.LogError("STYLE IS NULL ! " + gameObject.name, gameObject);
                return;
            }
            _cachedStyle.ApplyStyle(GetComponent<TMP_Text>());
        }
    }
}
