/*
 * Offer segment that matches only players with a purchase history. The days since the last
 * purchase, the last deposit and the largest deposit must each fall within ranges read from JSON.
 * IsActive runs the checks in order and stops at the first that fails.
 */
using SimpleJSON;

public class DepositorSegment : OfferSegment
{
    public int LastDepositTimeMin { get; set; }
    public int LastDepositTimeMax { get; set; }
    public float LastDepositValueMin { get; set; }
    public float LastDepositValueMax { get; set; }
    public float MaxDepositValueMin { get; set; }
    public float MaxDepositValueMax { get; set; }

    public override bool IsDepositor
    {
        get { return true; }
    }

    public override bool IsActive()
    {
        if (!IAPHistory.IsDepositor())
            return false;

        if (!CheckLastDepositTime())
            return false;

        if (!CheckLastDepositValue())
            return false;

        if (!CheckMaxDepositValue())
            return false;
        
        return true;
    }

    public override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);
        LastDepositTimeMin = json["ldtmin"].AsInt;
        LastDepositTimeMax = json["ldtmax"].AsInt;
        LastDepositValueMin = json["ldvmin"].AsFloat;
        LastDepositValueMax = json["ldvmax"].AsFloat;
        MaxDepositValueMin = json["mdvmin"].AsFloat;
        MaxDepositValueMax = json["mdvmax"].AsFloat;
    }

    private bool CheckLastDepositTime()
    {
        // The day range is inclusive at both ends: min 3 and max 7 accept 3 through 7.
        var value = IAPHistory.GetDaysWithoutPurchase();
        return value >= LastDepositTimeMin && value <= LastDepositTimeMax;
    }

    private bool CheckLastDepositValue()
    {
        var value = IAPHistory.LastDepositValue;
        // A zero deposit counts as 0.99, so a range starting at 0.99 still admits it. The upper
        // bound is exclusive, so ldvmax 5 rejects exactly 5.
        if (value == 0) value = 0.99f;
        return value >= LastDepositValueMin && value < LastDepositValueMax;
    }

    private bool CheckMaxDepositValue()
    {
        var value = IAPHistory.MaxDepositValue;
        // Same rule as the last deposit: zero becomes 0.99, and the range includes min but not
        // max.
        if (value == 0) value = 0.99f;
        return value >= MaxDepositValueMin && value < MaxDepositValueMax;
    }
}
