/*
 * Offer segment that matches only players without a purchase history whose day count from
 * GetDaysWithoutPurchase lies between regmin and regmax.
 */
using SimpleJSON;

public class NonDepositorSegment : OfferSegment
{
    public int RegTimeMin { get; set; }
    public int RegTimeMax { get; set; }

    public override bool IsDepositor
    {
        get { return false; }
    }

    public override bool IsActive()
    {
        if (IAPHistory.IsDepositor())
            return false;

        if (!CheckRegDays())
            return false;

        return true;
    }

    public override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);
        RegTimeMin = json["regmin"].AsInt;
        RegTimeMax = json["regmax"].AsInt;
    }
    
    private bool CheckRegDays()
    {
        // Both bounds are inclusive: regmin 0 and regmax 2 accept 0, 1 and 2.
        var value = IAPHistory.GetDaysWithoutPurchase();
        return value >= RegTimeMin && value <= RegTimeMax;
    }
}
