// Stand-in for Unity IAP's interfaces in UnityEngine.Purchasing (not the engine): IStoreListener, IStoreController,
// IExtensionProvider, IStoreExtension, IAppleExtensions, IPurchasingModule.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// UnityPurchasing hands its listener one store object that serves at once as IStoreController,
    /// IExtensionProvider and IAppleExtensions.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }
}
