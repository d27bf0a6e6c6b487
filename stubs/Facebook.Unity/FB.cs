// Stand-in for the Facebook SDK for Unity (not the real SDK): init succeeds, nobody is logged in, a login
// or dialog is cancelled, a Graph API call fails, app events are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// authResponse and onHideUnity are ignored and onInitComplete runs at once, while the real
        /// SDK calls onHideUnity when Facebook UI takes focus from the game or gives it back.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null) callback(Result.Cancel());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (callback != null) callback(Result.Fail("Not logged in to Facebook"));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (callback != null) callback(Result.Cancel());
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null) callback(Result.Cancel());
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log(string.Format("[Facebook] LogPurchase {0} {1} {2}", logPurchase, currency, Format(parameters)));
        }

        private static string Format(Dictionary<string, object> parameters)
        {
            if (parameters == null) return string.Empty;
            var parts = new List<string>();
            foreach (var kv in parameters) parts.Add(kv.Key + "=" + kv.Value);
            return string.Join(", ", parts);
        }

        public static class Canvas
        {
            // Payments answer unpaid: the dialog is cancelled.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
                int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null)
            {
                if (callback != null) callback(Result.Cancel());
            }
        }
    }
}
