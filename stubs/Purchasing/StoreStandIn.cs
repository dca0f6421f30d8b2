// Stand-in for the app store behind Unity IAP: holds the products; every purchase goes unpaid unless a test called PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        private static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        private static bool payNextPurchase;

        public static Product AddProduct(string id, ProductType type, decimal localizedPrice, string isoCurrencyCode)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("A product needs an id", "id");
            }
            // The price text here is always the price with two decimals followed by the ISO code,
            // so 0.99 with USD gives "0.99 USD"; a real store supplies its own localized text,
            // such as a price with a currency symbol.
            string priceString = localizedPrice.ToString("0.00", CultureInfo.InvariantCulture) + " " + isoCurrencyCode;
            Product product = new Product(new ProductDefinition(id, id, type), new ProductMetadata(priceString, id, isoCurrencyCode, localizedPrice));
            products[id] = product;
            return product;
        }

        public static Product WithID(string id)
        {
            Product product;
            return id != null && products.TryGetValue(id, out product) ? product : null;
        }

        /// <summary>For tests only: the next purchase of a known product is paid. The flag is used up by that purchase.</summary>
        public static void PayNextPurchase()
        {
            payNextPurchase = true;
        }

        public static void Purchase(string productId, Action<Product> onPaid, Action<Product, PurchaseFailureReason> onFailed)
        {
            Product product = WithID(productId);
            if (product == null)
            {
                Debug.LogWarning("[Store] Purchase of unknown product " + productId);
                if (onFailed != null)
                {
                    onFailed(null, PurchaseFailureReason.ProductUnavailable);
                }
                return;
            }
            if (!payNextPurchase)
            {
                Debug.Log("[Store] Purchase of " + productId + " not paid: there is no payment on this machine");
                if (onFailed != null)
                {
                    onFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                return;
            }
            payNextPurchase = false;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = BuildReceipt(product);
            Debug.Log("[Store] Purchase of " + productId + " paid (a test asked for it), transaction " + product.transactionID);
            if (onPaid != null)
            {
                onPaid(product);
            }
        }

        // Unity IAP's receipt layout for Google Play; nothing signs it here, so the signature is empty.
        private static string BuildReceipt(Product product)
        {
            string purchaseData = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "orderId", product.transactionID },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", product.transactionID }
            });
            string payload = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "json", purchaseData },
                { "signature", string.Empty }
            });
            return JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "Store", "GooglePlay" },
                { "TransactionID", product.transactionID },
                { "Payload", payload }
            });
        }
    }
}
