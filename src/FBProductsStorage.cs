/*
 * Data types for the Facebook payment flow: a payment with a fixed id and a changeable status, a
 * product that carries its Facebook store key (the product's own Key when built from JSON), and a
 * product and quantity line item.
 */
using SimpleJSON;

public class FBPayment
{
    public FBPayment(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }
    public FBPaymentStatus Status { get; set; }
}

public class FBProduct : IAPProduct
{
    public FBProduct(JSONNode jsonClass) : base(jsonClass)
    {
        FBKey = Key;
    }

    public FBProduct(ISpecialOfferProduct specialOfferProduct) : base(specialOfferProduct)
    {
        FBKey = specialOfferProduct.GetMobileStoreKey();
    }

    public string FBKey { get; set; }
}

public class FBPaymentItemDTO
{
    public string product;
    public int quantity;
}
