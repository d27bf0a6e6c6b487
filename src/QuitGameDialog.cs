using UnityEngine;

/// <summary>
/// Asks before leaving the game; its accept quits the application.
/// </summary>
public class QuitGameDialog : TextDialog
{
    public override void OnAcceptButtonClick()
    {
        base.OnAcceptButtonClick();
        Application.Quit();
    }
}
