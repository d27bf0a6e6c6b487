using UnityEngine;

/// <summary>
/// A finished tournament's result as a dialog: param[0] is the M3Tournament; it opens the result
/// popup it holds and closes with it.
/// </summary>
public class TournamentResultDialog : BaseDialog
{
    [SerializeField] private UIFinishTournamentPopUp _popup;

    protected override void OnOpen(params object[] param)
    {
        _popup.SetData((M3Tournament)param[0]);
        _popup.OnWindowClosed += Close;
        _popup.OpenWindow();
    }
}
