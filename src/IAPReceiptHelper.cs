using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Reads the parts of a store receipt. A receipt is the store's JSON envelope
/// {"Store", "TransactionID", "Payload"}; for Google Play the payload is itself JSON holding the
/// purchase data ("json") and its signature ("signature"). A receipt that cannot be read gives
/// empty strings.
/// </summary>
public static class IAPReceiptHelper
{
    private const string PAYLOAD = "Payload";
    private const string TRANSACTION_ID = "TransactionID";
    private const string PURCHASE_DATA = "json";
    private const string SIGNATURE = "signature";
    private const string PRODUCT_ID = "productId";
    private const string ORDER_ID = "orderId";

    public static string GetSignatureFromReceipt(string receipt)
    {
        JObject payload = GetPayload(receipt);
        return payload != null ? ReadString(payload, SIGNATURE) : string.Empty;
    }

    public static string GetPurchaseDataFromReceipt(string receipt)
    {
        JObject payload = GetPayload(receipt);
        return payload != null ? ReadString(payload, PURCHASE_DATA) : string.Empty;
    }

    /// <summary>
    /// A paid product's receipt must name the same transaction, and its purchase data the same
    /// product and order. Anything else is not the receipt of this purchase.
    /// </summary>
    public static bool IsReceiptValid(Product product)
    {
        if (product == null || !product.hasReceipt)
        {
            return false;
        }
        JObject envelope = Parse(product.receipt);
        JObject purchaseData = Parse(GetPurchaseDataFromReceipt(product.receipt));
        if (envelope == null || purchaseData == null)
        {
            return false;
        }
        return ReadString(envelope, TRANSACTION_ID) == product.transactionID
            && ReadString(purchaseData, ORDER_ID) == product.transactionID
            && ReadString(purchaseData, PRODUCT_ID) == product.definition.storeSpecificId;
    }

    private static JObject GetPayload(string receipt)
    {
        JObject envelope = Parse(receipt);
        return envelope != null ? Parse(ReadString(envelope, PAYLOAD)) : null;
    }

    private static string ReadString(JObject json, string key)
    {
        JToken token = json[key];
        return token != null && token.Type != JTokenType.Null ? token.ToString() : string.Empty;
    }

    private static JObject Parse(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        try
        {
            return JObject.Parse(text);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("IAP receipt could not be read: " + ex.Message);
            return null;
        }
    }
}
