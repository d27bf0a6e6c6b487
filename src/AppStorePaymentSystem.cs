/*
 * App Store version of the mobile store payment system. It reports the platform name "ios",
 * payment method id 10 and transaction ids prefixed with "gc.", and it reads the purchase payload
 * from a receipt JSON through AppStoreReceipt.
 */
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class AppStorePaymentSystem : MobileStorePaymentSystem
{
    protected override string GetPayload(string receiptString)
    {
        AppStoreReceipt receipt = null;

        // If the receipt fails to parse, the error is logged instead of thrown, so GetPayload
        // returns null.
        try
        {
            receipt = new AppStoreReceipt(receiptString);
        }
        catch (Exception ex)
        {
            Debug.LogError("TrackIOSPurchase parse receipt error: " + ex);
        }

        var payload = receipt?.Payload;
        return payload;
    }

    protected override string GetPlatformName()
    {
        return "ios";
    }

    protected override string GetInternalTxnId(string externalTxnId)
    {
        // Example: external id "1000" becomes "gc.1000".
        return string.Format("gc.{0}", externalTxnId);
    }

    public override int GetPaymentMethodId()
    {
        return 10;
    }
}

public class AppStoreReceipt
{
    /// <summary>
    /// Parses the receipt JSON, reads its "Store", "TransactionID" and "Payload" fields, and logs
    /// each one.
    /// </summary>
    public AppStoreReceipt(string receiptString)
    {
        JSONNode clazz = JSONNode.Parse(receiptString);

        var store = (string)clazz["Store"];
        Debug.Log("Store: " + store);

        TransactionId = (string)clazz["TransactionID"];
        Debug.Log("TransactionID: " + TransactionId);

        Payload = (string)clazz["Payload"];
        Debug.Log("Payload: " + Payload);
    }

    public string Payload { get; private set; }
    public string TransactionId { get; private set; }
}
