/// <summary>
/// Shares content by SocialShareType and id, and checks share availability.
/// </summary>
public interface ISocialSharePlatform
{
    void Share(SocialShareType type, string id);
    bool IsShareAvailable(SocialShareType type);
}
