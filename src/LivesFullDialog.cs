/// <summary>
/// Dialog with no behaviour of its own beyond BaseDialog.
/// </summary>
public class LivesFullDialog : BaseDialog
{

}
