/*
 * Sets up in-app purchasing and routes payment system results back to the game. Init loads
 * settings, builds the payment system and product storage, and reads the bundled product JSON into
 * storage. InitializePaymentSystem adds special-offer products before starting the payment system,
 * which reports back through OnPaymentSystemInitialized and the OnProduct methods. Each purchase
 * result goes to whichever callback BuyProductID stored last. OnProductPurchased grants the
 * rewards, records history and analytics, and returns balance snapshots taken before and after.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IapController : MonoSingleton<IapController>
{
    public IAPProductsStorage ProductsStorage { get; private set; }
    public IPaymentSystem PaymentSystem { get; private set; }
    public bool IsProductsInitialized { get; private set; }
    public bool IsAdditionalProductsInitialized { get; private set; }
    public IAPInternal Internal { get; private set; }
    public IAPSettings Settings { get; private set; }
    /// <summary>
    /// Static flag set once the payment system reports it is initialized; nothing here resets it.
    /// </summary>
    public static bool IsInit = false;

    /// <summary>
    /// Only the most recent BuyProductID callback is kept; starting another purchase replaces it,
    /// and all result methods report to it.
    /// </summary>
    protected System.Action<IAPProduct, TXN_RESULT, string, string> callback;

    private SourceParameters _sourceParams;
    
    //cached event args
    private UIEventsArgs _cachedUIEventAtgs = new UIEventsArgs() { eventType = UIEventType.ProductPurchased };
    
    protected override void Init()
    {
        base.Init();
        
        Settings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<IAPSettings>("settings", null, "IAPSettings", "asset");

        Internal = new IAPInternal();
        PaymentSystem = new GoogleSStorePaymentSystem();
        ProductsStorage = new IAPProductsStorage();

        // PaymentSystem must exist before this call because each product is built by
        // PaymentSystem.CreateProductByStoreData.
        ReadProductsData();
    }

    public void SetSourceParams(SourceParameters sourceParams)
    {
        _sourceParams = sourceParams;
    }

    public void InitializePaymentSystem()
    {
        // Special offers are put into storage before the payment system is initialized with this
        // controller.
        ReadSpecialOffers();

        PaymentSystem.InitializePaymentSystem(this);
    }

    private void ReadProductsData()
    {
        TextAsset asset = ResourceManager.GetProductData();
        JSONNode node = new JSONNode();
        node = JSONNode.Parse(asset.text);
        // Marked initialized before the loop runs, so the flag is already true while products are
        // still being added.
        IsProductsInitialized = true;

        for (int i = 0; i < node["ProductsData"].Count; i++)
        {
            var data = node["ProductsData"][i].AsObject;
            IAPProduct product = PaymentSystem.CreateProductByStoreData(data);
            ProductsStorage.AddProduct(product);
        }
    }

    /// <summary>
    /// Unlike the parameterless overload, this adds nothing to storage itself; each parsed product
    /// is only passed to action.
    /// </summary>
    private void ReadProductsData(string productsJson, Action<IAPProduct> action = null)
    {
        JSONNode node = new JSONNode();
        node = JSONNode.Parse(productsJson);
        for (int i = 0; i < node["ProductsData"].Count; i++)
        {
            var data = node["ProductsData"][i].AsObject;
            IAPProduct product = PaymentSystem.CreateProductByStoreData(data);
            EventHelper.SafeCall(action, product);
        }
    }

    public void ReadAdditionalProductsData()
    {
        TextAsset asset = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<TextAsset>("settings", null, "AdditionalStoreProductsData", "json");
        ReadProductsData(asset.text, ProductsStorage.AddAdditionalProduct);
        IsAdditionalProductsInitialized = true;
    }

    private void ReadSpecialOffers()
    {
        IEnumerable<ISpecialOfferProduct> list = MonoSingleton<GameController>.Instance.SpecialOffers.GetSpecialOffersProducts();
        foreach (ISpecialOfferProduct data in list)
        {
            IAPProduct product = PaymentSystem.CreateProductBySpecialOffer(data);
            ProductsStorage.AddProduct(product);
        }
    }

    public bool IsInitialized()
    {
        return PaymentSystem.IsInitialized();
    }

    public void BuyProductID(IAPProduct iapProduct, System.Action<IAPProduct, TXN_RESULT, string, string> callback = null)
    {
        this.callback = callback;
        PaymentSystem.BuyProduct(iapProduct);
    }

    public void RestorePurchases()
    {
        PaymentSystem.RestorePurchases();
    }

    public void OnPaymentSystemInitialized()
    {
        IsInit = true;
        MonoSingleton<GameController>.Instance.SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();

        GameServer.Instance.EnableAutoChecker(ConstantsNetwork.AUTO_CHECKER_DEFAULT_INTERVAL);
    }

    public List<IAPProduct> GetAvaliableProducts()
    {
        return ProductsStorage.GetBankProducts();
    }

    public IAPParameters OnProductPurchased(IAPProduct iapProduct, MetaData metaData)
    {
        IAPParameters val = null;
        // A null product grants nothing, runs no callback and returns null.
        if (iapProduct != null)
        {
            val = new IAPParameters();
            // The balance snapshot and the depositor check run before rewards are granted and
            // before AddNewPurchase records this purchase, so they reflect the state prior to it.
            val.preBalance.FillParams(MonoSingleton<StorageController>.Instance.SavesData);
            val.newDepositor = !MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();
            iapProduct.RewardsList.ReceiveAllRewards(RewardSourceType.Purchase);

            // The purchase animation dialog opens only when the success dialog's callback runs,
            // and it receives the product's rewards list.
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("SuccessDialog", res =>
            {
                ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("ReceivePurchaseAnimationDialog", null, iapProduct.RewardsList);
            }, TypeMessage.IAPSuccessful);
            
            Debug.Log(iapProduct.Key + " buy succes");

            MonoSingleton<StorageController>.Instance.IAPHistory.AddNewPurchase(iapProduct.HistoryKey, iapProduct.PriceUSD, iapProduct.OfferVersion);

            MonoSingleton<GameController>.Instance.SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
            MonoSingleton<GameController>.Instance.SpecialOffers.UpdateBankOffers();
            
            UIMainController.Instance.NotifyActiveWindows(_cachedUIEventAtgs);
            // Taken after rewards are granted, so post minus pre balance gives what the purchase
            // added.
            val.postBalance.FillParams(MonoSingleton<StorageController>.Instance.SavesData);
            val.usdPrice = iapProduct.PriceUSD;
            val.coins = iapProduct.RewardsList.GetCoinsValue();
            val.sourceParams = _sourceParams;
            val.fbFriends = MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriendsAmount();
            //analytics
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                MonoSingleton<AnalyticsController>.Instance.TrackReward(iapProduct.RewardsList, iapProduct.HistoryKey, "iap");
            }
            
            // metaData is dereferenced here for the external transaction id passed to the
            // callback.
            EventHelper.SafeCall(callback, iapProduct, TXN_RESULT.Authorized, iapProduct.Key, metaData.externalTxnId);
        }
        
        return val;
    }

    public void OnProductRefuse(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        EventHelper.SafeCall(callback, iapProduct, TXN_RESULT.Refused, purchaseName, paymentId);
    }

    public void OnProductPending(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        EventHelper.SafeCall(callback, iapProduct, TXN_RESULT.Pending, purchaseName, paymentId);
    }

    public void OnProductCancel(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        EventHelper.SafeCall(callback, iapProduct, TXN_RESULT.Canceled, purchaseName, paymentId);
    }

    public void OnProductError(IAPProduct iapProduct, string purchaseName, string paymentId)
    {
        EventHelper.SafeCall(callback, iapProduct, TXN_RESULT.Error, purchaseName, paymentId);
    }

    public void ShowThankForPurchaseWindow()
    {
        WebGLUtils.AppFocus();
        UIBaseWindow window = UIMainController.Instance.GetWindow("BankPopup");
        if (window.CurrentState == UIBaseWindow.WindowState.Open)
        {
            window.CloseWindow();
        }
        ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("ThankForPurchaseDialog", null);
        // The thank-you dialog is closed 15 seconds later whether or not the player has dismissed
        // it.
        DOVirtual.DelayedCall(15, () =>
        {
            ManagerLocator.Get<IDialogManager>().Close<ThankForPurchaseDialog>();
        });
    }

    public bool TryInitializePaymentSystem()
    {
        // check for initialization if needed (for example if user open single bank before more general IAPSettings loaded)
        if (PaymentSystem.IsInitialized())
        {
            return true;
        }

        InitializePaymentSystem();
        // Returns the payment system's state straight after the initialize call, so false is
        // possible if initialization does not finish within that call.
        return PaymentSystem.IsInitialized();
    }
}
