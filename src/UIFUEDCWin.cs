/*
 * Win tutorial with two circle masks around a locked object. Stage 1 moves the second circle onto
 * that object, and stage 2, reached through the button, triggers the object's skin icon click;
 * both steps do nothing while the object reference is null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIFUEDCWin : UIRichFUEObject
{
    public Transform circleMask1;
    public Transform circleMask2;

    UILockedObject _uiLockedObject;

    public override void SwitchStage(int stageIndex)
    {
        base.SwitchStage(stageIndex);

        switch (stageIndex)
        {
            case 0:
                OnSwitchStage0();
                break;
            case 1:
                OnSwitchStage1();
                break;
            case 2:
                OnSwitchStage2();
                break;
        }
    }

    #region Stage 0
    /// <summary>
    /// Stage 0 relies on the base switch alone.
    /// </summary>
    public void OnSwitchStage0()
    {
    }

    #endregion

    #region Stage 1

    public void OnSwitchStage1()
    {
        if (_uiLockedObject != null)
            circleMask2.position = _uiLockedObject.transform.position;
        
    }
    #endregion

    #region Stage 2

    public void OnSwitchStage2()
    {
        if (_uiLockedObject != null)
            _uiLockedObject.OnIconSkinClick();
    }

    public void OnButtonClick()
    {
        SwitchStage(2);
    }
    #endregion
}
