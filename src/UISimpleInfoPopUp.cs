/*
 * Info popup whose text is a localized format string filled with a minimum level, with input
 * locked while it is open.
 */
using UnityEngine;
using TMPro;
using Match3Engine;

public class UISimpleInfoPopUp : UIBaseWindow
{
    #region Inspector

    public TextMeshProUGUI infoText;

    #endregion
    private int _minLevel;
    private string _overviewKey;
    
    #region data
    
    /// <summary>
    /// Call before OpenWindow, which builds the text from these two values.
    /// </summary>
    public void SetData(int level, string overviewKey)
    {
        _minLevel = level;
        _overviewKey = overviewKey;
    }
    
    #endregion
    
    #region open close

    public override void OpenWindow()
    {
        // While the level is complete or finished, the window does not open and input is not
        // locked.
        if (SessionAssistant.logic.IsComplete || SessionAssistant.logic.IsFinished)
            return;
        
        base.OpenWindow();
        MonoSingleton<ControlAssistant>.Instance.LockInput();
        infoText.text = string.Format(Language.Get(_overviewKey, "Match3"), _minLevel);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        MonoSingleton<ControlAssistant>.Instance.UnlockInput();
    }
    
    #endregion

}
