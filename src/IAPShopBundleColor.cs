/// <summary>
/// Background colour of a bundle card; none keeps the card's own background.
/// </summary>
public enum IAPShopBundleColor
{
    none,
    yellow,
    green,
    red
}
