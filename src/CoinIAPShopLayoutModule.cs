/*
 * Supplies the coin offer cards from the shop data to the shared module layout and reports the
 * module as accessible in every case.
 */
using MyBeautyFactory;
using System.Collections.Generic;
using UnityEngine;

public class CoinIAPShopLayoutModule : IAPShopLayoutModule
{
    protected override Dictionary<IAPShopPackageID, OfferCard> GetShopData(IAPShopData shopData)
    {
        return shopData.CoinCards;
    }

    public override bool IsModuleAccesibleToPlayer()
    {
        return true;
    }
}
