// Stand-in for Unity's UnityEngine.Social (not the engine): the platform's social service. Nobody is signed in on this
// device: a sign-in is cancelled, a report fails, and its UI shows nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public static void ShowAchievementsUI() { }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated => false;

            public string id => "0";

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[Social] Authenticate: cancelled");
                callback?.Invoke(false);
            }
        }
    }
}
