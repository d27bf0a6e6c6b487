// Stand-in for the BackOffice analytics SDK (not the real SDK): settings are kept and each event is logged
// with Debug.Log.
using UnityEngine;

namespace BackOfficeSDK
{
    public static class BackOffice
    {
        public static bool LogEnable { get; set; }
        public static string Referrer { get; set; }
        public static string GameUserId { get; set; }
        public static string TrackerId { get; set; }
        public static string PushToken { get; set; }

        public static void AppOpen(string appId)
        {
            Debug.Log("[BackOffice] AppOpen " + appId);
        }

        public static void LevelAttempt(LevelAttemptInfo info)
        {
            Debug.Log("[BackOffice] LevelAttempt " + info.toCustomParams());
        }

        public static void Purchase(float price, string currency, string productId, string transactionId)
        {
            Debug.Log(string.Format("[BackOffice] Purchase {0} {1} {2} {3}", price, currency, productId, transactionId));
        }

        public static void CustomEvent(string eventName, CustomParams customParams = null)
        {
            Debug.Log("[BackOffice] " + eventName + " " + customParams);
        }
    }
}
