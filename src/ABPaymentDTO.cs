/// <summary>
/// A payment as the A/B analytics service receives it.
/// </summary>
public class ABPaymentDTO
{
    public int userId;
    public int levelId;
    public string orderId;
    public string itemName;
    public float itemPrice;
    public string ab;
    public int ab_v;
}
