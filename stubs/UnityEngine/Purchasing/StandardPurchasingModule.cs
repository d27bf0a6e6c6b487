// Stand-in for Unity IAP's UnityEngine.Purchasing.StandardPurchasingModule (not the engine): the store of the platform.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();

        // The store whose ids IDs picks: the App Store on Apple players, Google Play on Android, none elsewhere.
        internal static string StoreName =>
            Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? "AppleAppStore"
            : Application.platform == RuntimePlatform.Android ? "GooglePlay" : null;
    }
}
