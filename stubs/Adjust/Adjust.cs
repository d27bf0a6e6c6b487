// Stand-in for the Adjust SDK (not the real SDK): each tracked event is logged with Debug.Log.
using UnityEngine;

namespace com.adjust.sdk
{
    public static class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            Debug.Log("[Adjust] trackEvent " + adjustEvent.eventToken);
        }
    }
}
