/*
 * Supplies the diamond offer cards from the shop data to the shared module layout and reports the
 * module as accessible in every case.
 */
using MyBeautyFactory;
using System.Collections.Generic;
using UnityEngine;

public class DiamondIAPShopLayoutModule : IAPShopLayoutModule
{
    protected override Dictionary<IAPShopPackageID, OfferCard> GetShopData(IAPShopData shopData)
    {
        return shopData.DiamondCards;
    }

    public override bool IsModuleAccesibleToPlayer()
    {
        return true;
    }
}
