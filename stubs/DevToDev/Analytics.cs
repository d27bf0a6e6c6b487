// Stand-in for the devtodev analytics SDK (not the real SDK): each call is logged with Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public static class Analytics
    {
        private static string _userId;

        public static string UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                Log("UserId", value);
            }
        }

        // The stand-in always logs, so the SDK's own log switch changes nothing.
        public static void SetActiveLog(bool isActive)
        {
        }

        /// <summary>
        /// Only the app key is logged and secretKey is ignored, while the real SDK starts its
        /// session here and sends events to the devtodev servers.
        /// </summary>
        public static void Initialize(string appKey, string secretKey)
        {
            Log("Initialize", appKey);
        }

        public static void CurrentLevel(int level)
        {
            Log("CurrentLevel", level);
        }

        public static void LevelUp(int level, Dictionary<string, int> resources)
        {
            Log("LevelUp", level, Join(resources));
        }

        public static void Tutorial(int step)
        {
            Log("Tutorial", step);
        }

        public static void StartProgressionEvent(string locationName, LocationEventParams eventParams)
        {
            Log("StartProgressionEvent", locationName, eventParams);
        }

        public static void EndProgressionEvent(string locationName, LocationEventParams eventParams)
        {
            Log("EndProgressionEvent", locationName, eventParams);
        }

        public static void RealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
        {
            Log("RealPayment", paymentId, inAppPrice, inAppName, inAppCurrencyISOCode);
        }

        public static void CurrencyAccrual(int amount, string currencyName, AccrualType accrualType)
        {
            Log("CurrencyAccrual", amount, currencyName, accrualType);
        }

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
        {
            Log("InAppPurchase", purchaseId, purchaseType, purchaseAmount, purchasePrice, purchaseCurrency);
        }

        public static void CustomEvent(string eventName)
        {
            Log("CustomEvent", eventName);
        }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            Log("CustomEvent", eventName, eventParams);
        }

        internal static string Join<T>(IDictionary<string, T> values)
        {
            return values == null ? string.Empty : "{" + string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value)) + "}";
        }

        private static void Log(string call, params object[] arguments)
        {
            Debug.Log("[DevToDev] " + call + " " + string.Join(" ", arguments));
        }
    }
}
