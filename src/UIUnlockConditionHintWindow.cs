/*
 * Hint window that explains a chest's unlock condition, showing the given chest text, two
 * localized phrases, the prize sprite and the art for the chest type. Chest and stand sprites for
 * each type come from an inspector list, which is turned into a lookup when the window is created.
 * The debug context menu methods use the same lookup, so they only work after CreateWindow has
 * run.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Types;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete]
internal class UIUnlockConditionHintWindow : UIBaseWindow
{
    [SerializeField]
    private List<ChestHintArtReferences> chestArtArr;
    [SerializeField]
    private TextMeshProUGUI _tournamentsText;
    [SerializeField]
    private TextMeshProUGUI _chestText;
    [SerializeField]
    private TextMeshProUGUI _prizeText;

    [SerializeField]
    private Image _chestImage;
    [SerializeField]
    private Image _chestStageImage;
    [SerializeField]
    private Image _prizeImage;

    private Dictionary<ChestType, ChestHintArtReferences> _chestHintArtDict;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        InitChestArtDict();
    }

    private void InitChestArtDict()
    {
        _chestHintArtDict = new Dictionary<ChestType, ChestHintArtReferences>();
        foreach (var chestHintArtReferencese in chestArtArr)
        {
            // Add throws on a repeated ChestType, so each type may appear at most once in the
            // list.
            _chestHintArtDict.Add(chestHintArtReferencese.ChestType, chestHintArtReferencese);
        }
    }

    public void OpenWindow(string chestText, Sprite prizeSprite, ChestType chestType)
    {
        base.OpenWindow();
        _chestText.text = chestText;
        var tournamentsPhrase = "ChestCondition.TournamentPart";
        // Both phrases are fetched again each time the window opens.
        _tournamentsText.text = Language.Get(tournamentsPhrase, "Collections");
        var prizePhrase = "ChestCondition.PrizeKey";
        _prizeText.text = Language.Get(prizePhrase, "Collections");

        SetChestArt(chestType);
        _prizeImage.sprite = prizeSprite;
    }

    #region DebugMethod

    [ContextMenu("SetBronzeArt")]
    public void SetBronzeArt()
    {
        SetChestArt(ChestType.Bronze);
    }

    [ContextMenu("SetSilverArt")]
    public void SetSilverArt()
    {
        SetChestArt(ChestType.Silver);
    }

    [ContextMenu("SetGoldenArt")]
    public void SetGoldenArt()
    {
        SetChestArt(ChestType.Gold);
    }

    #endregion //DebugMethod

    private void SetChestArt(ChestType chestType)
    {
        // Throws KeyNotFoundException for any chest type that is missing from the list.
        var chestArt = _chestHintArtDict[chestType];
        _chestImage.sprite = chestArt.chest;
        _chestStageImage.sprite = chestArt.stand;
    }

    [System.Serializable]
    private struct ChestHintArtReferences
    {
        public ChestType ChestType;
        public Sprite chest;
        public Sprite stand;
    }
}
