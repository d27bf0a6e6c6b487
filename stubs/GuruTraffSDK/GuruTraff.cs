// Stand-in for the GuruTraff ads SDK (not the real SDK): a cached video stays ready; showing it raises the
// display, reward, dismiss and close events at once; purchases are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GuruTraffSDK
{
    /// <summary>
    /// Caching succeeds only after Initialize. Before that, or when a placement that is not cached
    /// is shown, the load-failure event fires with a new AdError.
    /// </summary>
    public static class GuruTraff
    {
        private static readonly HashSet<string> _cached = new HashSet<string>();
        private static bool _initialized;

        public static event Action<string> VideoDidCache;
        public static event Action<string, AdError> VideoDidFailToLoad;
        public static event Action<string> VideoWindowWillDisplay;
        public static event Action<string> VideoWindowDidDisplay;
        public static event Action<string> VideoReceiveReward;
        public static event Action<string> VideoDidDismiss;
        public static event Action<string> VideoWindowWillClose;

        public static void Initialize(string appKey)
        {
            Debug.Log("[GuruTraff] Initialize " + appKey);
            _initialized = true;
        }

        public static void CacheVideo(string placementId)
        {
            if (!_initialized)
            {
                VideoDidFailToLoad?.Invoke(placementId, new AdError());
                return;
            }
            _cached.Add(placementId);
            VideoDidCache?.Invoke(placementId);
        }

        public static bool IsReadyVideo(string placementId)
        {
            return _cached.Contains(placementId);
        }

        public static void ShowVideo(string placementId)
        {
            if (!IsReadyVideo(placementId))
            {
                VideoDidFailToLoad?.Invoke(placementId, new AdError());
                return;
            }
            VideoWindowWillDisplay?.Invoke(placementId);
            VideoWindowDidDisplay?.Invoke(placementId);
            VideoReceiveReward?.Invoke(placementId);
            VideoDidDismiss?.Invoke(placementId);
            VideoWindowWillClose?.Invoke(placementId);
        }

        public static void Purchase(float price, string currency, string productId, string transactionId)
        {
            Debug.Log(string.Format("[GuruTraff] Purchase {0} {1} {2} {3}", price, currency, productId, transactionId));
        }
    }
}
