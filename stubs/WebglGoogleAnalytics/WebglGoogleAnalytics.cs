// Stand-in for the WebGL Google Analytics plugin (not the real package): each event is logged with Debug.Log.
using UnityEngine;

public class WebglGoogleAnalytics
{
    public void TrackEvent(string category, string action)
    {
        Debug.Log("[GoogleAnalytics] " + category + " " + action);
    }
}
