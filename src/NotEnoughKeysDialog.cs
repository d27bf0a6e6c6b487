/*
 * Two button handlers, each closing the dialog: continue reopens the level dialog in its default
 * window type, and close returns to the game UI's default panel.
 */
using UnityEngine;


public class NotEnoughKeysDialog : BaseDialog
{    
    public void ButtonContinueAction()
    {
        Close();
        
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<Match3LevelDialog>("Match3LevelDialog").OpenWindow(WindowType.Default);
    }
    
    public void ButtonCloseAction()
    {
        Close();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowDefaultPanel();
    }
}
