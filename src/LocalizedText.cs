using TMPro;
using UnityEngine;

/// <summary>
/// A fixed label: its text by key from a group of the texts, set again on a language switch.
/// </summary>
public class LocalizedText : MonoBehaviour, ILocalize
{
    [SerializeField]
    private string _key;

    [SerializeField]
    private string _group;

    private void OnEnable()
    {
        OnLanguageSwitch();
    }

    public void OnLanguageSwitch()
    {
        GetComponent<TMP_Text>().text = Language.Get(_key, _group);
    }
}
