// Stand-in for Unity's UnityEngine.SocialPlatforms.IUserProfile (not the engine): a user of the platform's social service.
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }
}
