/*
 * Dialog that shows mechanic-tutorial cards for the current level, two at a time. On open it locks
 * game input, reads the level's mechanics through the helper asset and builds the cards. These are
 * one card per matching animation, a default card to make the count even, and a tournament card
 * when the player qualifies. Each pair of an even and an odd index forms a page. SwitchHintWindow
 * moves _arrowCount by two and shows the matching pair, and SetArrows hides whichever arrow would
 * lead past an end. Close unlocks input and destroys every card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

public class Match3FUEAnimationDialog : BaseDialog
{
    [SerializeField] public RectTransform gridTr;
    [SerializeField] public RectTransform windowRect;
    [SerializeField] public UIMatch3FUEAnimElement fueAnimElementBG;
    [SerializeField] public Match3FUEAnimElement defAnimElement;
    [SerializeField] public float scaleCoef;
    [SerializeField] public Vector3 fixedPosition;
    [SerializeField] public GameObject tourFuePrefab;
    /// <summary>
    /// Must reference a FueAnimationHelper asset, because every use casts it to that type.
    /// </summary>
    [SerializeField] private ScriptableObject FueAnimationHelper;
    /// <summary>
    /// All instantiated cards in display order; pages and arrow state are computed from its indices
    /// and Count.
    /// </summary>
    private List<GameObject> _spawnedFues = new List<GameObject>();

    
    [SerializeField] public string _defTitleKey;
    [SerializeField] public string _defOverviewKey;
    [SerializeField] public string _defImageKey;
    [SerializeField] public string _defIconKey;

    [SerializeField] public GameObject arrowButLeft;
    [SerializeField] public GameObject arrowButRight;
    
    private int _gridChildsCount = 0;
    
    /// <summary>
    /// One-based position of the second card on the visible page: 1 shows indices 0 and 1, and 3
    /// shows indices 2 and 3.
    /// </summary>
    private int _arrowCount = 1;
    private Vector2 _originSize;
    private List<string> CurrentlevelMechanics = new List<string>();
    
    protected override void OnOpen(params object[] param)
    {
        ((FueAnimationHelper)FueAnimationHelper).ReadLevelMechanics();
        MonoSingleton<ControlAssistant>.Instance.LockInput();
        _arrowCount = 1;
        // Remembered so OnWindowStateChanged can restore the window size once the dialog is no
        // longer open.
        _originSize = windowRect.sizeDelta;
        ((FueAnimationHelper) FueAnimationHelper).ReadLevelMechanics();
        SpawnFues();
    }

    public override void Close()
    {
        base.Close();
        MonoSingleton<ControlAssistant>.Instance.UnlockInput();
        DeSpawnFues();
    }

    public override void OnWindowStateChanged()
    {
        base.OnWindowStateChanged();

        if (!IsOpened)
        {
            windowRect.sizeDelta = _originSize;
        }
    }

    private void SpawnFues()
    {
        var _animsToSpawn = ((FueAnimationHelper) FueAnimationHelper).GetAnimsToSpawn();
        
        // With no matching animations, a single default card is built. The method then returns
        // before the tournament card, the page setup and the arrow update.
        if (_animsToSpawn.Count <= 0)
        {
            UIMatch3FUEAnimElement bgElement = Instantiate(fueAnimElementBG, gridTr, false);
            bgElement.ChangeSide();
            bgElement.SetTitle(_defTitleKey, "Match3");
            bgElement.SetOverview(_defOverviewKey, "Match3");
            if (defAnimElement != null)
            {
                Match3FUEAnimElement animElement = Instantiate(defAnimElement, bgElement.parentRect, false);
                animElement.parentObj = bgElement.parentRect;
                animElement.scaleToSet = scaleCoef;
                animElement.fixedPosition = fixedPosition;
                animElement.transform.localScale = new Vector3(scaleCoef, scaleCoef, scaleCoef);
                animElement.transform.localPosition = fixedPosition;
            }
            _spawnedFues.Add(bgElement.gameObject);
            return;
        }
        
        for (var i = 0; i < _animsToSpawn.Count; i++)
        {
            UIMatch3FUEAnimElement bgElement = Instantiate(fueAnimElementBG, gridTr, false);
            bgElement.SetTitle(_animsToSpawn[i].titleKey, "Match3");
            bgElement.SetOverview(_animsToSpawn[i].overviewKey, "Match3");
            
            // Uses the Unity object truth test, so a missing sprite keeps the template's icon.
            if (_animsToSpawn[i].iconName)
            {
                bgElement.iconImg.sprite = _animsToSpawn[i].iconName;
            }
            
            // A card without an image name gets a live animation copy with queue cycling enabled.
            // A card with an image name shows a sprite from the commonresources bundle instead.
            if (string.IsNullOrEmpty(_animsToSpawn[i].imageName))
            {
                bgElement.SetImage(null, false);
                Match3FUEAnimElement animElement = Instantiate(_animsToSpawn[i], bgElement.parentRect, false);
                animElement.parentObj = bgElement.parentRect;
                animElement.scaleToSet = scaleCoef;
                animElement.fixedPosition = fixedPosition;
                animElement.canSpamAdditional = true;
                animElement.transform.localScale = new Vector3(scaleCoef, scaleCoef, scaleCoef);
                animElement.transform.localPosition = fixedPosition;
            }
            else
            {
                Sprite imgSprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("commonresources", _animsToSpawn[i].imageName, true);
                bgElement.SetImage(imgSprite, true);
            }
            _gridChildsCount++;
            // Odd-index cards are mirrored and even-index cards show the line, so each page pairs
            // two opposite layouts.
            if (i % 2 != 0)
            {
                bgElement.ChangeSide();
            }
            else
            {
                bgElement.ActivateLine(true);
            }
            _spawnedFues.Add(bgElement.gameObject);
        }

        // Pads to an even count so the last page still holds two cards. The padding uses the
        // default animation when it is set; otherwise it uses the default image and icon sprites.
        if (_spawnedFues.Count % 2 != 0)
        {
            UIMatch3FUEAnimElement bgElement = Instantiate(fueAnimElementBG, gridTr, false);
            bgElement.ChangeSide();
            bgElement.SetTitle(_defTitleKey, "Match3");
            bgElement.SetOverview(_defOverviewKey, "Match3");
            if (defAnimElement != null)
            {
                Match3FUEAnimElement animElement = Instantiate(defAnimElement, bgElement.parentRect, false);
                animElement.parentObj = bgElement.parentRect;
                animElement.scaleToSet = scaleCoef;
                animElement.fixedPosition = fixedPosition;
                animElement.transform.localScale = new Vector3(scaleCoef, scaleCoef, scaleCoef);
                animElement.transform.localPosition = fixedPosition;
            }
            else
            {
                Sprite imgSprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("commonresources", _defImageKey, true);
                bgElement.SetImage(imgSprite, true);
                Sprite iconSprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("commonresources", _defIconKey, true);
                bgElement.iconImg.sprite = iconSprite;
            }
            _spawnedFues.Add(bgElement.gameObject);
        }
        
        bool notShowTournamentFue = false;
        // The tournament card comes after the even-padded set, so it alone makes the count odd and
        // sits on a page by itself.
        if (MonoSingleton<GameController>.Instance.IsUserReadyForTournaments())
        {
            notShowTournamentFue = _spawnedFues.Count < 1;
            GameObject tourFue = Instantiate(tourFuePrefab, gridTr, false);
            _spawnedFues.Add(tourFue);
        }
        
        // Only the first page, indices 0 and 1, starts visible.
        for (int i = 0; i < _spawnedFues.Count; i++)
        {
            var currentGO = _spawnedFues[i];
            if (i > 1)
            {
                currentGO.SetActive(false);
            }
            else
            {
                currentGO.SetActive(true);
            }
        }
        SetArrows();

        // Exactly two cards fit on one page, so neither arrow is needed.
        if (_spawnedFues.Count == 2 || notShowTournamentFue)
        {
            arrowButRight.SetActive(false);
            arrowButLeft.SetActive(false);
        }
    }
    public void SwitchHintWindow(int side)
    {
        // Clamped to [1, Count], or [1, Count - 1] for an even Count. For example, with 5 cards, going forward from 5 stays at 5.
        _arrowCount = Mathf.Clamp(_arrowCount + (side <= 0 ? -2 : 2), 1, _spawnedFues.Count - 1 + _spawnedFues.Count % 2);
        // _arrowCount equals Count only on the last page of an odd count; then only the final card
        // at index Count - 1 is shown. For example, with 5 cards, _arrowCount 5 shows index 4
        // alone.
        if (_arrowCount != _spawnedFues.Count)
        {
            for (int i = 0; i < _spawnedFues.Count; i++)
            {
                var currentGO = _spawnedFues[i];
                if (i == _arrowCount || i == _arrowCount - 1)
                {
                    currentGO.SetActive(true);
                }
                else
                {
                    currentGO.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < _spawnedFues.Count; i++)
            {
                var currentGO = _spawnedFues[i];
                if (i == (_arrowCount-1))
                {
                    currentGO.SetActive(true);
                }
                else
                {
                    currentGO.SetActive(false);
                }
            }
        }
        SetArrows();
    }

    private void SetArrows()
    {
        // The right arrow hides on the last page and the left arrow on the first. With 4 cards,
        // _arrowCount 1 shows only the right arrow and 3 shows only the left. With 5 cards, 3
        // shows both and 5 shows only the left.
        if (_arrowCount >= _spawnedFues.Count - 1)
        {
            arrowButRight.SetActive(false);
            arrowButLeft.SetActive(true);
        }
        else if (_arrowCount == 1)
        {
            arrowButRight.SetActive(true);
            arrowButLeft.SetActive(false);
        }
        else
        {
            arrowButRight.SetActive(true);
            arrowButLeft.SetActive(true);
        }
    }
    
    /// <summary>
    /// Destroys every card object and empties the list, so the next open rebuilds everything from
    /// nothing.
    /// </summary>
    private void DeSpawnFues()
    {
        foreach (var item in _spawnedFues)
        {
            Destroy(item);
        }
        _gridChildsCount = 0;
        _spawnedFues.Clear();
    }
}
