/*
 * Builds one internal transaction id per product key and keeps it in PlayerPrefs. The same id is
 * then reused across restarts until a new one is generated.
 */
using UnityEngine;

public class IAPInternal
{
    public string GenerateInternalId(string productKey)
    {
        // Example: "gp.gems1.<GetActualId>.<current time in ms>".
        string internalTxnId = $"{GetStoreId()}.{productKey}.{GameServer.Instance.GetActualId}.{DateTimeUtils.GetCurrentTimeInMs()}";
        PlayerPrefs.SetString("txn." + productKey, internalTxnId);
        PlayerPrefs.Save();
        return internalTxnId;
    }

    public string GetInternalId(string productKey)
    {
        string internalTxnId = PlayerPrefs.GetString("txn." + productKey);

        if (string.IsNullOrEmpty(internalTxnId))
        {
            internalTxnId = GenerateInternalId(productKey);
        }

        return internalTxnId;
    }

    string GetStoreId()
    {
        return "gp";
    }
}
