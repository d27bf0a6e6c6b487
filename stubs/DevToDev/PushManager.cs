// Stand-in for the devtodev push SDK (not the real SDK): holds its settings and callbacks; no push service
// exists here, so no token or message ever arrives.
using System;
using System.Collections.Generic;

namespace DevToDev
{
    public static class PushManager
    {
        public static string FirebaseSenderId { get; set; }
        public static bool PushNotificationsEnabled { get; set; }
        public static Action<IDictionary<string, string>> PushReceived { get; set; }
        public static Action<PushMessage, ActionButton> PushOpened { get; set; }
        public static Action<string> PushTokenFailed { get; set; }
        public static Action<string> PushTokenReceived { get; set; }
    }
}
