// Stand-in for UnityEngine.Purchasing.ProductType and PurchaseFailureReason (Unity IAP), with Unity's values.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable = 2,
        PaymentDeclined = 5
    }
}
