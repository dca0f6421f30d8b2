using System.Collections.Generic;
using MyBeautyFactory;
using UnityEngine;

/// <summary>
/// Builds the IAP shop's data from IAPShopConfig (one card per package, each section in its order)
/// and hands it to the shop popup once the scene has started.
/// </summary>
public class IAPShopController : MonoBehaviour
{
    /// <summary>
    /// Card prefabs for bundles, searched by the layout modules next to their own prefabs.
    /// </summary>
    public List<GameObject> bundlesListPrefabs = new List<GameObject>();

    /// <summary>
    /// Real-money offers always go to the store: no build of this game skips the payment.
    /// </summary>
    public readonly bool isTestBuild = false;

    public IAPShopData IAPShopData { get; private set; }

    private void Start()
    {
        IAPShopData = CreateShopData();

        GameObject panel = UIManager.onGetPanelReference != null ? UIManager.onGetPanelReference(UiPanel.IAPShopPopup) : null;
        IAPShopUI shopUI = panel != null ? panel.GetComponent<IAPShopUI>() : null;
        if (shopUI == null)
        {
            Debug.LogWarning("IAPShopController: the IAP shop popup is not in the scene");
            return;
        }
        shopUI.Initialize(IAPShopData, shopUI.RefreshLayouts);
    }

    private static IAPShopData CreateShopData()
    {
        IAPShopSection[] order = IAPShopConfig.SectionsOrder;
        Dictionary<IAPShopPackageID, OfferCard> coins = new Dictionary<IAPShopPackageID, OfferCard>();
        Dictionary<IAPShopPackageID, OfferCard> diamonds = new Dictionary<IAPShopPackageID, OfferCard>();
        Dictionary<IAPShopPackageID, OfferCard> bundles = new Dictionary<IAPShopPackageID, OfferCard>();

        foreach (IAPShopConfig.PackageData package in IAPShopConfig.GetPackages(IAPShopSection.sectionCoins))
        {
            coins.Add(package.ID, new CoinOfferCard(package.ID, package.order, package.costInDiamonds, package.bigOffer, GetSectionOrder(order, package.section), package.amount, package.productId, string.Empty));
        }
        foreach (IAPShopConfig.PackageData package in IAPShopConfig.GetPackages(IAPShopSection.sectionDiamonds))
        {
            diamonds.Add(package.ID, new DiamondOfferCard(package.ID, package.order, package.costInDiamonds, package.bigOffer, GetSectionOrder(order, package.section), package.productId, string.Empty, package.labelColor));
        }
        foreach (IAPShopConfig.PackageData package in IAPShopConfig.GetPackages(IAPShopSection.sectionBundles))
        {
            bundles.Add(package.ID, new BundleOfferCard(package.ID, package.order, package.costInDiamonds, package.bigOffer, GetSectionOrder(order, package.section), package.productId, string.Empty, package.bundleColor));
        }

        return new IAPShopData(order, coins, diamonds, bundles);
    }

    private static int GetSectionOrder(IAPShopSection[] order, IAPShopSection section)
    {
        return System.Array.IndexOf(order, section);
    }
}
