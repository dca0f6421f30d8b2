/*
 * Shows a coin offer card that is always available; the video coin pack skips the reward-amount
 * text and the IAP price that other coin packs set.
 */
using Hospital;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinOfferUICard : OfferUICard
{
    public override bool IsAccesibleToPlayer()
    {
        return true;
    }

    public override void RefreshData()
    {
        base.RefreshData();

        if (ID != IAPShopPackageID.coins_packOfCoinsForVideo)
            SetIAPRewardAmount(((CoinOfferCard)(object)model).GetRewardAmount().ToString());
    }

    protected override void SetIAPPrice()
    {
        if (ID != IAPShopPackageID.coins_packOfCoinsForVideo)
            base.SetIAPPrice();
    }
}
