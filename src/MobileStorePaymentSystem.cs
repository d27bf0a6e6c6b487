/*
 * Runs in-app purchases through Unity IAP and keeps each purchase pending until the game server
 * validates its receipt. InitializePaymentSystem registers products and starts Unity IAP, which
 * calls back OnInitialized or OnInitializeFailed. BuyProduct starts a purchase whose result
 * arrives in ProcessPurchase or OnPurchaseFailed. ProcessPurchase queues the receipt payload, and
 * ValidateNext sends queued items to the server one at a time, then confirms, refuses or requeues
 * each one by the result. Subclasses supply the payload extraction, platform name, transaction id
 * mapping and method id.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

public abstract class MobileStorePaymentSystem : IPaymentSystem, IStoreListener
{
	/// <summary>
	/// Static, so store state is shared by all instances; IsInitialized needs both fields, which
	/// are set in OnInitialized.
	/// </summary>
	private static IStoreController _mStoreController;

	private static IExtensionProvider _mStoreExtensionProvider;

	private readonly Queue<IAPPendingItem> _pendingItems = new Queue<IAPPendingItem>();

	/// <summary>
	/// Payloads already accepted; entries are never removed, so a receipt the store delivers again
	/// is not validated twice in this run.
	/// </summary>
	private readonly List<string> _receivedPayloads = new List<string>();

	private bool _isProductsInitialized;

	private IapController _iapController;

	/// <summary>
	/// True while a server validation is in flight; it keeps validation to one item at a time.
	/// </summary>
	private bool _isValidatingNow;

	public abstract int GetPaymentMethodId();

	protected abstract string GetPayload(string receiptString);

	protected abstract string GetPlatformName();

	protected abstract string GetInternalTxnId(string externalTxnId);

	public void InitializePaymentSystem(IapController iapController)
	{
		_iapController = iapController;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (IAPProduct product in _iapController.ProductsStorage.GetProducts())
		{
			IAPMobileProduct iAPMobileProduct = product as IAPMobileProduct;
			if (iAPMobileProduct != null)
			{
				// Each product is registered under its Key with separate App Store and Google Play
				// identifiers, so the one Key maps to the right store id on either platform.
				IDs storeIds = new IDs
				{
					{
						iAPMobileProduct.IOSKey,
						new string[1]
						{
							"AppleAppStore"
						}
					},
					{
						iAPMobileProduct.GPKey,
						new string[1]
						{
							"GooglePlay"
						}
					}
				};
				builder.AddProduct(iAPMobileProduct.Key, iAPMobileProduct.ProductType, storeIds);
			}
		}
		// Initialization is asynchronous; IsInitialized stays false until OnInitialized runs.
		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsInitialized()
	{
		return _mStoreController != null && _mStoreExtensionProvider != null;
	}

	public virtual void BuyProduct(IAPProduct iapProduct)
	{
		string key = iapProduct.Key;
		try
		{
			if (IsInitialized())
			{
				Product product = _mStoreController.products.WithID(key);
				if (product != null && product.availableToPurchase)
				{
					// The wait dialog stays open until a validation callback or OnPurchaseFailed
					// closes it.
					ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("WaitBackgroundDialog", null);
					Debug.Log($"Purchasing product asychronously: '{product.definition.id}'");
					_mStoreController.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
		catch (Exception ex)
		{
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + ex);
		}
	}

	public bool IsRestorePurchasesRequired()
	{
		return false;
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("WaitBackgroundDialog", null);
			Debug.Log("RestorePurchases started ...");
			IAppleExtensions extension = _mStoreExtensionProvider.GetExtension<IAppleExtensions>();
			extension.RestoreTransactions(delegate(bool result)
			{
				ManagerLocator.Get<IDialogManager>().Close<WaitBackgroundDialog>();
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public IAPProduct CreateProductByStoreData(JSONNode jsonClass)
	{
		return new IAPMobileProduct(jsonClass);
	}

	public IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct)
	{
		return new IAPMobileProduct(specialOfferProduct);
	}

	/// <summary>
	/// Does nothing while a validation is running or the queue is empty; calling it again resumes
	/// the queue after an Error or Failed result.
	/// </summary>
	public void ValidateNext()
	{
		if (!_isValidatingNow && _pendingItems.Count > 0)
		{
			IAPPendingItem pendingItem = _pendingItems.Dequeue();
			ValidatePendingItem(pendingItem);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		if (ResourceManager.GetGeneralSettings().DebugMode)
		{
			Debug.Log("OnInitialized: PASS");
		}
		_mStoreController = controller;
		_mStoreExtensionProvider = extensions;
		// Store data is attached only to products that can be bought and are IAPMobileProduct
		// entries in storage; other products get no MobileProductData.
		foreach (Product all in controller.products.all)
		{
			if (all.availableToPurchase)
			{
				string id = all.definition.id;
				if (_iapController.ProductsStorage.GetItemByProductKey(id) is IAPMobileProduct iAPMobileProduct)
				{
					iAPMobileProduct.MobileProductData = all;
				}
			}
		}
		_iapController.OnPaymentSystemInitialized();
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		ManagerLocator.Get<IDialogManager>().Close<WaitBackgroundDialog>();
		Debug.Log($"OnPurchaseFailed: FAIL. Product: '{product.definition.storeSpecificId}', PurchaseFailureReason: {failureReason}");
		// On iPhone an Unknown failure also shows the lost-connection dialog; user cancellation is
		// reported as a cancel, any other reason as an error.
		if (Application.platform == RuntimePlatform.IPhonePlayer && failureReason == PurchaseFailureReason.Unknown)
		{
			ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.WaitForIAPInitialized);
		}
		IAPProduct itemByProductKey = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
		if (failureReason == PurchaseFailureReason.UserCancelled)
		{
			_iapController.OnProductCancel(itemByProductKey, product.definition.id, string.Empty);
		}
		else
		{
			_iapController.OnProductError(itemByProductKey, product.definition.id, string.Empty);
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string payload = GetPayload(args.purchasedProduct.receipt);
		// A null payload means the receipt could not be read; Complete tells Unity IAP to finish
		// the transaction without granting anything.
		if (payload == null)
		{
			Debug.LogErrorFormat("Purchase invalid. The client tries to deceive or something does wrong");
			return PurchaseProcessingResult.Complete;
		}
		// A payload already received returns Pending without queuing it again, so the transaction
		// stays open while the first copy is validated.
		if (_receivedPayloads.Contains(payload))
		{
			return PurchaseProcessingResult.Pending;
		}
		_receivedPayloads.Add(payload);
		JSONObject depositData = GetDepositData(args.purchasedProduct, payload);
		_pendingItems.Enqueue(new IAPPendingItem
		{
			Product = args.purchasedProduct,
			Payload = payload,
			DepositData = depositData
		});
		ValidateNext();
		if (!string.IsNullOrEmpty(args.purchasedProduct.transactionID))
		{
			IAPProduct itemByProductKey = _iapController.ProductsStorage.GetItemByProductKey(args.purchasedProduct.definition.id);
			_iapController.OnProductPending(itemByProductKey, args.purchasedProduct.definition.id, args.purchasedProduct.transactionID);
		}
		// Pending keeps the transaction open in the store until ConfirmPurchase calls
		// ConfirmPendingPurchase after a successful validation.
		return PurchaseProcessingResult.Pending;
	}

	/// <summary>
	/// Builds the validation request: the current default-mode level, platform, escaped receipt,
	/// the product's total coin reward (0 if the product is not in storage), currency code and
	/// localized price as a float.
	/// </summary>
	private JSONObject GetDepositData(Product product, string payload)
	{
		IAPProduct itemByProductKey = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		jSONObject.AddField("level", MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level());
		jSONObject.AddField("platform", GetPlatformName());
		jSONObject.AddFieldEscaped("receipt", payload);
		jSONObject.AddField("gold", (itemByProductKey == null) ? 0 : itemByProductKey.RewardsList.GetTotalCoinsValue());
		jSONObject.AddField("iso", product.metadata.isoCurrencyCode);
		jSONObject.AddField("amount", Convert.ToSingle(product.metadata.localizedPrice));
		return jSONObject;
	}

	private void ConfirmPurchase(Product product, bool test = false)
	{
		IAPProduct itemByProductKey = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
		MetaData metaData = new MetaData
		{
			localizedPrice = product.metadata.localizedPrice.ToString(),
			currencyCode = product.metadata.isoCurrencyCode
		};
		// Rewards are granted before the store transaction is confirmed, and the test flag reaches
		// analytics only when an analytics instance exists.
		IAPParameters iAPParameters = _iapController.OnProductPurchased(itemByProductKey, metaData);
		_mStoreController.ConfirmPendingPurchase(product);
		if (AnalyticsController.HasInstance)
		{
			iAPParameters.test = test;
			AnalyticsController.Instance.TrackIAP(product, iAPParameters);
		}
	}

	/// <summary>
	/// Reports the refusal with the transaction id; the store transaction is not confirmed here.
	/// </summary>
	private void RefusePurchase(Product product)
	{
		IAPProduct itemByProductKey = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
		_iapController.OnProductRefuse(itemByProductKey, product.definition.id, product.transactionID);
	}

	private void ValidatePendingItem(IAPPendingItem item)
	{
		_isValidatingNow = true;
		GameServer.Instance.ValidatePurchase(item.DepositData, delegate(ValidationResult res)
		{
			_isValidatingNow = false;
			ManagerLocator.Get<IDialogManager>().Close<WaitBackgroundDialog>();
			switch (res)
			{
			// Success and SuccessTest both confirm the purchase; SuccessTest marks the analytics
			// event as a test.
			case ValidationResult.Success:
			case ValidationResult.SuccessTest:
				ConfirmPurchase(item.Product, res == ValidationResult.SuccessTest);
				ValidateNext();
				break;
			// On Error the item goes back to the end of the queue and no next validation starts
			// here, so the queue waits for another ValidateNext call.
			case ValidationResult.Error:
				_pendingItems.Enqueue(item);
				ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.IAPValidationError);
				break;
			// Failed refuses the purchase and, as with Error, does not continue the queue.
			case ValidationResult.Failed:
				RefusePurchase(item.Product);
				break;
			}
		});
	}
}
