/// <summary>
/// Thanks the player after a purchase; IapController opens it in the dialog queue and closes it after
/// 15 seconds.
/// </summary>
public class ThankForPurchaseDialog : BaseDialog
{
}
