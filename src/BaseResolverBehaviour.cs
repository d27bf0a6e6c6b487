/// <summary>
/// Base for save-conflict resolver behaviours. Subclasses decide whether a mismatch is being
/// handled and which merge rule applies, and may override the status and title and description text
/// keys. Auto-merge is required only outside mismatch handling and while the friends platform is
/// logged out.
/// </summary>
public abstract class BaseResolverBehaviour
{
    public bool IsAutoMergeRequired()
    {
        return !IsMismatchBehaviour() && !MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn();
    }

    public abstract bool IsMismatchBehaviour();

    public abstract AutoMergeBehaviour GetAutoMergeBehaviour();

    public virtual ResolveStatus GetResolvingStatus()
    {
        return ResolveStatus.ResolvingSaves;
    }

    public abstract string GetDebugName();

    public virtual string GetTitleTextKey()
    {
        return "SavesResolver.Title";
    }

    public virtual string GetDescTextKey()
    {
        return "SavesResolver.ServerDescription";
    }
}
