/*
 * Google Play version of the mobile store payment system. It reports the platform name "android",
 * payment method id 9 and transaction ids prefixed with "gp.", and it reads the payload from a
 * GoogleReceipt.
 */
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class GoogleSStorePaymentSystem : MobileStorePaymentSystem
{
    protected override string GetPayload(string receiptString)
    {
        GoogleReceipt receipt = null;

        // If parsing fails, the error is logged and the payload comes back null instead of an
        // exception.
        try
        {
            receipt = new GoogleReceipt(receiptString);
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
        return "android";
    }

    protected override string GetInternalTxnId(string externalTxnId)
    {
        // Example: "abc" becomes "gp.abc".
        return string.Format("gp.{0}", externalTxnId);
    }

    public override int GetPaymentMethodId()
    {
        return 9;
    }
}
