/// <summary>
/// Opens the tournaments' rating window (a window of UIMain, so dialogs it queues can open over it)
/// and closes.
/// </summary>
public class TournamentRatingDialog : BaseDialog
{
    protected override void OnOpen(params object[] param)
    {
        UIMainController.Instance.GetWindow<UITournamentRatingWindow>(nameId).OpenWindow();
        Close();
    }
}
