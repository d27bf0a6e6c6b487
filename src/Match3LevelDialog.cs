using TMPro;
using UnityEngine;

/// <summary>
/// The level start dialog: the level's goals, the boosters to take in and the play button. Its
/// content comes from the window variant of the chosen window type (UIMatch3LevelWindowImpl).
/// </summary>
public class Match3LevelDialog : BaseDialogAdvanced
{
    [SerializeField] private UIMatch3LevelWindowImpl _windowImpl;
    [SerializeField] private GameObject _levelTaskTemplate;
    [SerializeField] private RectTransform _levelTasksContainer;
    [SerializeField] private UIBuyBoostersPanel _buyBoostersPanel;
    [SerializeField] private TMP_Text _startButtonText;
    [SerializeField] private TMP_Text _titleText;
    [SerializeField] private GameObject _infinityIcon;

    public void OpenWindow(WindowType type)
    {
        _windowImpl.InitUI(type);
        _windowImpl.CreateMatch3Window(_levelTaskTemplate, _levelTasksContainer);
        _windowImpl.UpdateWindow(_buyBoostersPanel, _startButtonText, _titleText, _infinityIcon);
        Open();
        _windowImpl.StartOpenWindow(this);
    }

    public void OnPlayButtonClick()
    {
        _windowImpl.OnPlayButtonClick(this);
    }

    public override void Close()
    {
        _windowImpl.OnWindowClose();
        base.Close();
    }

    public UIBoosterElement GetBoosterElement(BoosterType type)
    {
        return _buyBoostersPanel.GetBoosterElementByType(type);
    }

    public void OnBoosterButtonClick(BoosterType type, bool buy)
    {
        _buyBoostersPanel.OnBoosterButtonClick(type, buy);
    }
}
