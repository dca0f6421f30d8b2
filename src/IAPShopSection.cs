/// <summary>
/// The sections of the IAP shop, in the order the shop config gives them. Default opens the
/// diamond section. Diamonds and Coins are the same sections under their short names, as the ad
/// offers use them when they send the player back to the shop.
/// </summary>
public enum IAPShopSection
{
    Default,
    sectionDiamonds,
    sectionCoins,
    sectionBundles,
    Diamonds = sectionDiamonds,
    Coins = sectionCoins
}
