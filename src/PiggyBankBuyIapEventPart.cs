/// <summary>
/// Marks a piggy bank event whose coins are bought out through an in-app purchase.
/// </summary>
public class PiggyBankBuyIapEventPart : EventPart
{
    public override void OnInit()
    {
    }
}
