/*
 * Supplies the bundle offer cards from the shop data to the shared module layout and reports the
 * module as accessible in every case.
 */
using MyBeautyFactory;
using System.Collections.Generic;
using UnityEngine;

public class BundlesIAPShopLayoutModule : IAPShopLayoutModule
{
    protected override Dictionary<IAPShopPackageID, OfferCard> GetShopData(IAPShopData shopData)
    {
        return shopData.BundleOfferCards;
    }

    public override bool IsModuleAccesibleToPlayer()
    {
        return true;
    }
}
