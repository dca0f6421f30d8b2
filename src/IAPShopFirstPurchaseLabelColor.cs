/// <summary>
/// Colour of the first-purchase label on a diamond card; ResourcesHolder holds one label sprite per
/// colour.
/// </summary>
public enum IAPShopFirstPurchaseLabelColor
{
    none,
    pink,
    blue,
    green,
    gold
}
