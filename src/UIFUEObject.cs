using UnityEngine;

/// <summary>
/// A garden tutorial shown in the tutorial dialog: a row of stages, one visible at a time, each
/// with its text box and highlight.
/// </summary>
public class UIFUEObject : MonoBehaviour
{
    public FUEObjectStage[] stages = new FUEObjectStage[0];

    protected GameFUEDialog _fueWindow;

    /// <summary>
    /// Starts at the first stage.
    /// </summary>
    public virtual void OnOpen(GameFUEDialog fueWindow)
    {
        _fueWindow = fueWindow;
        SwitchStage(0);
    }

    /// <summary>
    /// Shows only the given stage, with its text box; a stage without a text key hides the box.
    /// </summary>
    public virtual void SwitchStage(int stageIndex)
    {
        for (int i = 0; i < stages.Length; i++)
        {
            if (stages[i].root != null)
            {
                stages[i].root.SetActive(i == stageIndex);
            }
        }

        if (stageIndex < 0 || stageIndex >= stages.Length || _fueWindow == null)
            return;

        FUEObjectStage stage = stages[stageIndex];
        _fueWindow.RefreshAlicePosition(stage.aliceSide);

        if (!string.IsNullOrEmpty(stage.localizationTextKey) && stage.textBoxTarget != null)
        {
            _fueWindow.ShowTextBox(stage.localizationTextKey, stage.textBoxTarget);
        }
        else
        {
            _fueWindow.HideTextBox();
        }
    }

    public virtual void OnPopupClick()
    {
    }

    public virtual void OnWindowClose()
    {
    }

    private void OnDestroy()
    {
        OnWindowClose();
    }
}
