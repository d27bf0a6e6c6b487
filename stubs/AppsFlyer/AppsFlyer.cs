// Stand-in for the AppsFlyer SDK (not the real SDK): the start and each sent event are logged with Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        public static void initSDK(string devKey, string appID)
        {
            Debug.Log("[AppsFlyer] initSDK " + devKey + " " + appID);
        }

        public static void startSDK()
        {
            Debug.Log("[AppsFlyer] startSDK");
        }

        public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
        {
            Debug.Log("[AppsFlyer] sendEvent " + eventName + " {" + string.Join(", ", (eventValues ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value)) + "}");
        }
    }
}
