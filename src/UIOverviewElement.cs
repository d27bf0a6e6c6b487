/*
 * Base card that fills its title and description with localized strings looked up by key and sheet
 * name. A null or empty key leaves the current text unchanged, so callers can skip either field.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

public class UIOverviewElement : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _titleText;
    [SerializeField] private TextMeshProUGUI _overviewText;

    public void SetTitle(string titleKey, string sheetTitle)
    {
        if (string.IsNullOrEmpty(titleKey))
        {
            return;
        }
        _titleText.text = Language.Get(titleKey, sheetTitle);
    }

    public void SetOverview(string overviewKey, string sheetTitle)
    {
        if (string.IsNullOrEmpty(overviewKey))
        {
            return;
        }
        _overviewText.text = Language.Get(overviewKey, sheetTitle);
    }
}
