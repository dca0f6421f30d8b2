/*
 * Gift kinds, spanning currencies, experience, items and purchase or ad variants; Coin, not
 * Default, is value zero.
 */
namespace SimpleUI
{
    public enum GiftType
    {
        Coin,
        Diamond,
        Exp,
        Panacea,
        Medicine,
        Special,
        Drawer,
        Booster,
        Case,
        Voucher,
        GlobalEventPersonal,
        Decoration,
        Default,
        CoinIap, 
        DiamondIap,
        NonStoragableItem,
        QueueFlower,
        VoucherMainUI,
        ShopAdCoins,
        ShopAdDiamonds
    }
}
