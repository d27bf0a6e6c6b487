/*
 * Layout card for a tutorial animation. It holds the slot that animations are parented to, an
 * icon, an optional static image and a separator line.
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

public class UIMatch3FUEAnimElement : UIOverviewElement
{
    public RectTransform parentRect;
    public RectTransform textRect;
    public Image iconImg;
    public Image image;
    public GameObject line;

    /// <summary>
    /// Moves the text block to the first sibling position and mirrors the icon horizontally. A
    /// second call mirrors the icon back but leaves the text first.
    /// </summary>
    public void ChangeSide()
    {
        textRect.SetAsFirstSibling();
        RectTransform rect = iconImg.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(-rect.anchoredPosition.x, rect.anchoredPosition.y);
    }

    public void SetImage(Sprite sp, bool status)
    {
        // Hiding the image leaves the previous sprite in place.
        if (status)
        {
            image.sprite = sp;
        }

        image.gameObject.SetActive(status);
    }

    public void ActivateLine(bool status)
    {
        line.SetActive(status);
    }
}
