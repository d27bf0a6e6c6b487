/// <summary>
/// Covers the screen while the store handles a purchase or a restore; closed when the store answers.
/// </summary>
public class WaitBackgroundDialog : BaseDialog
{
}
