/*
 * Picks a list of other text styles by the current language, falling back to defaultTextStyles,
 * and applies each non-null one to the text in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TextStyleLocalized : TextStyleBase
{
	[Serializable]
	public struct LanguageTextStyles
	{
		public LanguageCode languageCode;
		public TextStyleBase[] textStyles;
	}

	public TextStyleBase[] defaultTextStyles;
	public List<LanguageTextStyles> languageTextStyles;

	[System.NonSerialized] private Dictionary<LanguageCode, LanguageTextStyles> _dict;

	public override void ApplyStyle(TMP_Text textElement)
    {
        var st = GetTextStylesByLanguageCode(Language.CurrentLanguage());
        for (int i = 0; i < st.Length; i++)
        {
            if (st[i] == null) { continue; }
            st[i].ApplyStyle(textElement);
        }
    }

    private TextStyleBase[] GetTextStylesByLanguageCode(LanguageCode languageCode)
    {
        // Built once from languageTextStyles on first use, so later edits to that list aren't
        // seen; a language listed twice makes Dictionary.Add throw.
        if (_dict == null)
        {
            _dict = new Dictionary<LanguageCode, LanguageTextStyles>();
            for (int i = 0; i < languageTextStyles.Count; i++)
            {
                var st = languageTextStyles[i];
                _dict.Add(st.languageCode, st);
            }
        }
        return !_dict.ContainsKey(languageCode) ? defaultTextStyles : _dict[languageCode].textStyles;
    }
}
