/*
 * Base class for player segments read from JSON. CreateSegmentByJSON picks the depositor or
 * non-depositor subclass from the isDepositor flag, then lets it read its own fields after the
 * shared id.
 */
using SimpleJSON;
using Assets.Scripts.Core;

public abstract class OfferSegment
{
    public abstract bool IsDepositor { get; }

    public string Id { get; private set; }

    /// <summary>
    /// Read from the storage singleton on every access rather than cached.
    /// </summary>
    protected IAPHistory IAPHistory { get { return MonoSingleton<StorageController>.Instance.IAPHistory; } }

    public static OfferSegment CreateSegmentByJSON(JSONNode json)
    {
        var product = json["isDepositor"].AsBool ? (OfferSegment)new DepositorSegment() : new NonDepositorSegment();

        product.InitByJSON(json);

        return product;
    }

    public virtual void InitByJSON(JSONNode json)
    {
        Id = (string)json["id"];
    }

    public abstract bool IsActive();
}
