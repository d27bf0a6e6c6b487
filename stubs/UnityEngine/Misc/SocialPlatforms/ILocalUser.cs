// Stand-in for Unity's UnityEngine.SocialPlatforms.ILocalUser (not the engine): the device's user of the social service.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
