/// <summary>
/// One package of the IAP shop. The part before the underscore names the section the package is
/// sold in; bundles whose name starts with "bundle_Creative" share the creative offer card.
/// </summary>
public enum IAPShopPackageID
{
    coins_packOfCoinsForVideo,
    coins_smallPackOfCoins,
    coins_mediumPackOfCoins,
    coins_bigPackOfCoins,
    coins_hugePackOfCoins,
    diamonds_smallPackOfDiamonds,
    diamonds_mediumPackOfDiamonds,
    diamonds_bigPackOfDiamonds,
    diamonds_hugePackOfDiamonds,
    diamonds_giantPackOfDiamonds,
    bundle_BeginnersBundle1,
    bundle_CoinsForAdBundle
}
