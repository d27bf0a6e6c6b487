// Stand-in for the Facebook SDK for Unity (not the real SDK): the signed-in user's token; none while nobody is logged in.
using System;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public string UserId { get; private set; }
    }
}
