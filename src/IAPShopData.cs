using System.Collections.Generic;

/// <summary>
/// What the IAP shop shows: the order of its sections and the cards of each section by package,
/// each dictionary in the cards' order. A layout module may remove a card once it is sold.
/// </summary>
public class IAPShopData
{
    public readonly IAPShopSection[] Orderedsection;

    public readonly Dictionary<IAPShopPackageID, OfferCard> CoinCards;

    public readonly Dictionary<IAPShopPackageID, OfferCard> DiamondCards;

    public readonly Dictionary<IAPShopPackageID, OfferCard> BundleOfferCards;

    public IAPShopData(IAPShopSection[] orderedSection, Dictionary<IAPShopPackageID, OfferCard> coinCards, Dictionary<IAPShopPackageID, OfferCard> diamondCards, Dictionary<IAPShopPackageID, OfferCard> bundleOfferCards)
    {
        Orderedsection = orderedSection;
        CoinCards = coinCards;
        DiamondCards = diamondCards;
        BundleOfferCards = bundleOfferCards;
    }
}
