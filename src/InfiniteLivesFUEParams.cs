/// <summary>
/// Parameters for the infinite lives tutorial; Minutes fills in its pluralized message.
/// </summary>
public class InfiniteLivesFUEParams : FUEParams
{    
    public int Minutes { get; set; }
}
