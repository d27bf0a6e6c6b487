using TMPro;
using UnityEngine;

/// <summary>
/// Tells what a locked booster does and from which level it opens; Open takes the BoosterType.
/// </summary>
public class BoosterInfoDialog : BaseDialog
{
    [SerializeField] private TMP_Text _titleText;
    [SerializeField] private TMP_Text _descriptionText;
    [SerializeField] private TMP_Text _levelText;

    protected override void OnOpen(params object[] param)
    {
        BoosterType type = (BoosterType)param[0];
        _titleText.text = Language.Get(type + ".Name", "Boosters");
        _descriptionText.text = Language.Get(type + ".Desc", "Boosters");
        _levelText.text = string.Format(Language.Get("AvailableFromLevel", "Boosters"), ResourceManager.GetGameSettings().GetBoosterMinMatch3Level(type));
    }
}
