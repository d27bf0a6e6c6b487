// Stand-in for the AppsFlyer SDK (not the real SDK): the names of the in-app events and their values that the game sends.
namespace AppsFlyerSDK
{
    public static class AFInAppEvents
    {
        public const string LEVEL_ACHIEVED = "af_level_achieved";
        public const string LEVEL = "af_level";
        public const string PURCHASE = "af_purchase";
        public const string REVENUE = "af_revenue";
        public const string CURRENCY = "af_currency";
        public const string CONTENT_ID = "af_content_id";
    }
}
