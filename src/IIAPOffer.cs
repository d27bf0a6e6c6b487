/*
 * Purchasable offer: SpecialOfferSO asset, location check, priority, products, and an optional
 * timer with expiry and seconds left.
 */
using System.Collections.Generic;

public interface IIapOffer
{
    SpecialOfferSO GetAsset();
    bool IsAvailableOnLocation(SpecialOfferLocation location);
    int Priority { get; }
    IEnumerable<ISpecialOfferProduct> GetSpecialOffersProducts();

    bool IsTimedOffer();
    bool Expired { get; }
    int GetSecondsLeft();
}
