/*
 * Reruns the inherited ApplyStyle each time the component is enabled and again on every language
 * switch.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextStyleComponent : TextStyleComponent, ILocalize
{
    public void OnLanguageSwitch() {
        ApplyStyle();
    }

    private void OnEnable()
    {
        ApplyStyle();
    }
}
