/// <summary>
/// What a reward lets the player share: the kind of share and the item's id.
/// </summary>
public class SocialShareData
{
    /// <summary>
    /// The data of a reward that cannot be shared: none.
    /// </summary>
    public static readonly SocialShareData NOT_SHAREABLE = null;

    public SocialShareData(SocialShareType type, string id)
    {
        Type = type;
        Id = id;
    }

    public SocialShareType Type { get; private set; }
    public string Id { get; private set; }
}
