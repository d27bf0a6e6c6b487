/*
 * Buys products through the Facebook canvas payment dialog and grants products from payment
 * records the game server returns. BuyProduct opens the dialog and, whatever the result, schedules
 * repeated server checks. CheckPaymentsOnServer takes completed payments, records each new id and
 * grants its items. A recorded payment moves from ConsumedOnClient to WaitingForServer when its id
 * is enumerated, then to ConsumedOnServer when OnPaymentsConsumedOnServer is called.
 */
using GameUtils;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Facebook.Unity;
using Match3Engine;
using UnityEngine;

public class FBPaymentSystem : IPaymentSystem
{
	/// <summary>
	/// Payments seen so far, keyed by payment id; it stops the same payment from being granted
	/// twice and tracks its server status.
	/// </summary>
	private readonly Dictionary<string, FBPayment> _payments;

	private IapController _iapController;

	public FBPaymentSystem()
	{
		_payments = new Dictionary<string, FBPayment>();
	}

	public void InitializePaymentSystem(IapController iapController)
	{
		_iapController = iapController;
		_iapController.OnPaymentSystemInitialized();
	}

	public bool IsInitialized()
	{
		return _iapController != null;
	}

	public void BuyProduct(IAPProduct iapProduct)
	{
		FBProduct product = iapProduct as FBProduct;
		// The URL is the base URL plus "fb/" plus the product's FB key plus ".html";
		// GetProductIdFromUrl reverses this shape to get the key back.
		string url = ConstantsNetwork.GetBaseURL() + "fb/" + product.FBKey + ".html";
		FB.Canvas.Pay(url, "purchaseitem", 1, null, null, null, null, null, delegate(IPayResult result)
		{
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.Log("PAYMENT ERROR INFO = " + result.Cancelled + " " + ((result.Error != null) ? result.Error : "null") + " " + result.ErrorCode);
				Debug.Log(result.RawResult);
			}
			// Eight server checks run between 1 and 5 seconds after the dialog closes, giving the
			// server several chances to report the payment; they are scheduled after errors and
			// cancels too.
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 1f);
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 1.5f);
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 2f);
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 2.5f);
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 3f);
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 3.5f);
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 4f);
			InvokeHelper.Invoke(delegate
			{
				GameServer.Instance.CheckServer();
			}, 5f);
			if (result.Error != null)
			{
				_iapController.OnProductError(iapProduct, iapProduct.Key, string.Empty);
			}
			else if (result.Cancelled)
			{
				_iapController.OnProductCancel(iapProduct, iapProduct.Key, string.Empty);
			}
			else
			{
				// A successful dialog only marks the product pending; the items are granted later,
				// when the payment arrives in CheckPaymentsOnServer.
				if (result.ResultDictionary.TryGetValue("payment_id", out object obj))
				{
					_iapController.OnProductPending(iapProduct, iapProduct.Key, (string)obj);
				}
				_iapController.ShowThankForPurchaseWindow();
			}
		});
	}

	public int GetPaymentMethodId()
	{
		return 1;
	}

	/// <summary>
	/// Lazy iterator: statuses change to WaitingForServer only as the caller enumerates, and ids
	/// already waiting are returned again on each call until the server confirms them.
	/// </summary>
	public IEnumerable<string> GetConsumedOnClientPaymentIds()
	{
		Dictionary<string, FBPayment>.Enumerator enumerator = _payments.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<string, FBPayment> keyValuePair = enumerator.Current;
			FBPayment value = keyValuePair.Value;
			if (value.Status == FBPaymentStatus.ConsumedOnClient || value.Status == FBPaymentStatus.WaitingForServer)
			{
				value.Status = FBPaymentStatus.WaitingForServer;
				yield return value.Id;
			}
		}
	}

	/// <summary>
	/// Marks every waiting payment as consumed on the server; payments still ConsumedOnClient,
	/// whose ids were not yet enumerated, stay unchanged.
	/// </summary>
	public void OnPaymentsConsumedOnServer()
	{
		foreach (KeyValuePair<string, FBPayment> payment in _payments)
		{
			FBPayment value = payment.Value;
			if (value.Status == FBPaymentStatus.WaitingForServer)
			{
				value.Status = FBPaymentStatus.ConsumedOnServer;
				if (ResourceManager.GetGeneralSettings().DebugMode)
				{
					Debug.LogWarningFormat("FB payment proccessed on server (id: {0})", value.Id);
				}
			}
		}
	}

	public void CheckPaymentsOnServer(List<FBPaymentDTO> paymentsData)
	{
		if (paymentsData == null || paymentsData.Count == 0)
		{
			return;
		}
		Debug.Log(paymentsData.Count);
		for (int i = 0; i < paymentsData.Count; i++)
		{
			// Only entries whose status equals "completed", case-sensitive, are handled;
			// AddPayment returns false for ids already recorded, so a payment reported in several
			// responses is granted once.
			if (string.Compare(paymentsData[i].status, "completed") == 0)
			{
				string id = paymentsData[i].id;
				bool flag = !string.IsNullOrEmpty(id) && AddPayment(id);
				if (flag)
				{
					// The server's test field is 1 for test payments, and this flag is passed on
					// to analytics.
					bool testing = paymentsData[i].test == 1;
					List<FBPaymentItemDTO> items = paymentsData[i].items;
					for (int j = 0; j < items.Count; j++)
					{
						string productIdFromUrl = GetProductIdFromUrl(items[j].product);
						int quantity = items[j].quantity;
						FBProduct fbProductByFBKey = _iapController.ProductsStorage.GetFbProductByFBKey(productIdFromUrl);
						if (ResourceManager.GetGeneralSettings().DebugMode)
						{
							Debug.LogWarningFormat("FB payment received (id: {0}, product: {1}, quantity: {2})", productIdFromUrl, fbProductByFBKey, quantity);
						}
						// Each unit of quantity grants the product separately; for example,
						// quantity 3 calls OnProductPurchased three times.
						for (int k = 0; k < quantity; k++)
						{
							OnProductPurchased(fbProductByFBKey, id, testing);
						}
					}
				}
			}
		}
		// Progress is saved once after the whole batch, not after each grant.
		MonoSingleton<StorageController>.Instance.SaveAll(false);
	}

	private void OnProductPurchased(IAPProduct iapProduct, string paymentId, bool testing)
	{
		// The price always comes from the product's configured PriceUSD, sent as USD, not from a
		// store-localized price.
		float priceUSD = iapProduct.PriceUSD;
		MetaData metaData = new MetaData
		{
			localizedPrice = priceUSD.ToString(),
			currencyCode = "USD"
		};
		IAPParameters iAPParameters = _iapController.OnProductPurchased(iapProduct, metaData);
		iAPParameters.test = testing;
		// Analytics exceptions are swallowed so they cannot stop the remaining items in the batch
		// from being granted.
		try
		{
			if (AnalyticsController.HasInstance)
			{
				AnalyticsController.Instance.TrackFBPurchase(iapProduct.Key, paymentId, iAPParameters);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Example: a URL built as base + "fb/" + K + ".html" gives K after the three removals.
	/// </summary>
	private string GetProductIdFromUrl(string url)
	{
		string value = ".html";
		string value2 = "fb/";
		string value3 = ConstantsNetwork.GetBaseURL();
		return url.Replace(value, string.Empty).Replace(value2, string.Empty).Replace(value3, string.Empty);
	}

	public bool IsRestorePurchasesRequired()
	{
		return false;
	}

	public void RestorePurchases()
	{
	}

	public IAPProduct CreateProductByStoreData(SimpleJSON.JSONNode jsonClass)
	{
		return new FBProduct(jsonClass);
	}

	public IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct)
	{
		return new FBProduct(specialOfferProduct);
	}

	/// <summary>
	/// Adds a new id as ConsumedOnClient and returns true; for an id already known it changes
	/// nothing and returns false.
	/// </summary>
	private bool AddPayment(string id)
	{
		if (!_payments.ContainsKey(id))
		{
			_payments.Add(id, new FBPayment(id));
			_payments[id].Status = FBPaymentStatus.ConsumedOnClient;
			return true;
		}
		return false;
	}
}
