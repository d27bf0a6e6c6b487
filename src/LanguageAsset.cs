/*
 * Stores key/value string pairs as an editable ScriptableObject asset, created from the
 * Language/LanguageAsset menu entry.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Language/LanguageAsset")]
public class LanguageAsset : ScriptableObject
{
    [Serializable]
    public struct LanguageData
    {
        public string key;
        public string value;
    }

    public List<LanguageData> values = new List<LanguageData>();
}
