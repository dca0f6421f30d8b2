/// <summary>
/// How a real-money purchase ended, as it is reported in the IAP transaction event. The name is
/// sent as the transaction name.
/// </summary>
public enum IAPResult
{
    PURCHASE,
    CANCEL,
    FRAUD
}
