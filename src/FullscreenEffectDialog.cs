/// <summary>
/// The full-screen celebration shown when a shop lot has been unlocked; a tap closes it.
/// </summary>
public class FullscreenEffectDialog : BaseDialog
{
}
