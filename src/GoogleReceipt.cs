/*
 * Parses a store receipt in three JSON layers with SimpleJSON and logs each extracted value. The
 * outer object gives the store, the transaction id and a Payload string. Payload is parsed again
 * for the json and signature strings, and json is parsed a third time for orderId.
 */
using UnityEngine;
using SimpleJSON;

public class GoogleReceipt
{
    public GoogleReceipt(string receiptString)
    {
        var receiptNode = JSONNode.Parse(receiptString);

        string store = (string) receiptNode["Store"];

        Debug.Log("Store: " + store);

        TransactionId = (string) receiptNode["TransactionID"];

        Debug.Log("TransactionID: " + TransactionId);

        Payload = (string)receiptNode["Payload"];

        Debug.Log("Payload: " + Payload);

        var payloadNode = JSONNode.Parse(Payload);

        JSON =(string) payloadNode["json"];

        Debug.Log("JSON: " + JSON);

        Signature = (string)payloadNode["signature"];

        Debug.Log("Signature: " + Signature);

        var jsonNode = JSONNode.Parse((string) payloadNode["json"]);

        OrderId = (string)jsonNode["orderId"];

        Debug.Log("OrderId: " + OrderId);
    }

    public string Payload { get; private set; }

    public string JSON { get; private set; }

    public string Signature { get; private set; }

    public string TransactionId { get; private set; }

    public string OrderId { get; private set; }

    public int PurchaseType { get; private set; }

    /// <summary>
    /// A receipt with a missing or empty orderId counts as a test purchase.
    /// </summary>
    public bool IsTestPurchase()
    {
        return string.IsNullOrEmpty(OrderId);
    }
}
