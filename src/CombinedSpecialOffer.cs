/*
 * Builds a special offer out of several real-money mini packs read from the JSON group array, and
 * each pack refers back to this offer. The offer itself buys nothing and shows a fixed percent
 * text. It is available only when the IAP controller and every pack are initialized. A one-time
 * offer is hidden only once all of its packs are sold out. GetSpecialOffersProducts hands out the
 * packs in array order.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

public class CombinedSpecialOffer : SpecialOffer
{
    public SpecialOfferMiniPack[] miniPacks;

    protected override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);

        var array = json["group"].AsArray;
        var packs = new List<SpecialOfferMiniPack>(array.Count);
        for (int i = 0; i < array.Count; i++)
        {
            var node = array[i];
            // The factory returns null for any non-real-money entry; such entries are left out,
            // and a pack's Id keeps the index of its entry.
            var package = SpecialOfferMiniPack.CreateSpecialOfferByJSON(node, this);
            if (package == null)
                continue;
            package.Id = string.Format("{0}_{1}", this.Id, i);
            packs.Add(package);
        }
        miniPacks = packs.ToArray();
    }

    public override string GetPercentText()
    {
        return "!!!";
    }

    public override void Use()
    {
    }

    public override bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        if (!base.IsAvailableOnLocation(location))
            return false;

        if (!IapController.Instance.IsInitialized())
            return false;

        if (miniPacks.Any(x => x.IsInitialized() == false))
            return false;

        // With no packs, Any is false and All is true, so a one-time offer with no packs is
        // unavailable.
        if (OneTimePurchase && miniPacks.All(x=>x.IsSoldOut()))
            return false;

        return true;
    }

    public override IEnumerable<ISpecialOfferProduct> GetSpecialOffersProducts()
    {
        foreach (var miniPack in miniPacks)
        {
            yield return miniPack;
        }
    }
}
