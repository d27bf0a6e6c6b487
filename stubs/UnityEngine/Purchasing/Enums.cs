// Stand-in for Unity IAP's enums in UnityEngine.Purchasing (not the engine): ProductType, PurchaseProcessingResult,
// PurchaseFailureReason, InitializationFailureReason.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only these members are declared, and they take values from zero in declaration order.
    /// </summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
