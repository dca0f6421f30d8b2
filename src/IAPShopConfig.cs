using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// IAP shop config.
/// Defines the order of the shop sections and the packages sold in them: real-money packages (a
/// store product id and its price) and diamond-priced ones. The hardcoded defaults below are the
/// game's own product list; the iap_shop_sections_order and iap_shop_config decision points may
/// change the order and the amounts.
/// </summary>
/// <remarks>
/// sectionsOrder - section names joined by ';', e.g. "sectionBundles;sectionDiamonds;sectionCoins".
/// A key named after a coin package (its IAPShopPackageID) - "amount" or "amount;costInDiamonds".
/// A key named after a diamond package - "amount".
/// </remarks>
public class IAPShopConfig
{
    /// <summary>
    /// Currency of the store prices of the default packages.
    /// </summary>
    public const string STORE_CURRENCY = "USD";

    private const string SECTIONS_ORDER = "sectionsOrder";

    /// <summary>
    /// One package of the shop. An empty productId marks a package bought with diamonds.
    /// </summary>
    public class PackageData
    {
        public IAPShopPackageID ID;
        public IAPShopSection section;
        public string productId = string.Empty;
        public decimal storePrice;
        public int costInDiamonds;
        public int amount;
        public int order;
        public bool bigOffer;
        public IAPShopFirstPurchaseLabelColor labelColor = IAPShopFirstPurchaseLabelColor.none;
        public IAPShopBundleColor bundleColor = IAPShopBundleColor.none;

        /// <summary>
        /// Bundle contents: "Coin:n", "Diamond:n", "Voucher:n" or an item "Type(id):n", joined by ';'.
        /// </summary>
        public string rewards = string.Empty;

        public bool IsRealMoney()
        {
            return !string.IsNullOrEmpty(productId);
        }

        /// <summary>
        /// Fresh rewards for one purchase of the package: its coins or diamonds, or the bundle's
        /// contents. An entry that cannot be read is skipped.
        /// </summary>
        public List<GiftReward> CreateRewards()
        {
            List<GiftReward> list = new List<GiftReward>();
            switch (section)
            {
                case IAPShopSection.sectionCoins:
                    list.Add(new GiftRewardCoin(amount));
                    break;
                case IAPShopSection.sectionDiamonds:
                    list.Add(new GiftRewardDiamond(amount));
                    break;
                default:
                    foreach (string entry in rewards.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        GiftReward reward = ParseReward(entry);
                        if (reward != null)
                        {
                            list.Add(reward);
                        }
                    }
                    break;
            }
            return list;
        }

        internal PackageData Copy()
        {
            return (PackageData)MemberwiseClone();
        }

        private static GiftReward ParseReward(string entry)
        {
            int split = entry.LastIndexOf(':');
            int count;
            if (split <= 0 || !int.TryParse(entry.Substring(split + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out count) || count <= 0)
            {
                Debug.LogWarning("IAP shop bundle reward not understood: " + entry);
                return null;
            }
            string kind = entry.Substring(0, split).Trim();
            switch (kind)
            {
                case "Coin":
                    return new GiftRewardCoin(count);
                case "Diamond":
                    return new GiftRewardDiamond(count);
                case "Voucher":
                    return new GiftRewardVoucher(count);
                default:
                    MedicineRef medicine = MedicineRef.Parse(kind);
                    return medicine != null ? new GiftRewardMixture(count, medicine) : null;
            }
        }
    }

    public static IAPShopSection[] sectionsOrderFallback = { IAPShopSection.sectionBundles, IAPShopSection.sectionDiamonds, IAPShopSection.sectionCoins };

    /// <summary>
    /// The default packages. Diamonds are sold for real money, coins for diamonds.
    /// </summary>
    private static readonly PackageData[] packagesFallback =
    {
        new PackageData { ID = IAPShopPackageID.diamonds_smallPackOfDiamonds, section = IAPShopSection.sectionDiamonds, productId = "diamonds_pack_1", storePrice = 0.99m, amount = 60, order = 0 },
        new PackageData { ID = IAPShopPackageID.diamonds_mediumPackOfDiamonds, section = IAPShopSection.sectionDiamonds, productId = "diamonds_pack_2", storePrice = 4.99m, amount = 330, order = 1 },
        new PackageData { ID = IAPShopPackageID.diamonds_bigPackOfDiamonds, section = IAPShopSection.sectionDiamonds, productId = "diamonds_pack_3", storePrice = 9.99m, amount = 700, order = 2, bigOffer = true, labelColor = IAPShopFirstPurchaseLabelColor.pink },
        new PackageData { ID = IAPShopPackageID.diamonds_hugePackOfDiamonds, section = IAPShopSection.sectionDiamonds, productId = "diamonds_pack_4", storePrice = 19.99m, amount = 1500, order = 3, labelColor = IAPShopFirstPurchaseLabelColor.blue },
        new PackageData { ID = IAPShopPackageID.diamonds_giantPackOfDiamonds, section = IAPShopSection.sectionDiamonds, productId = "diamonds_pack_5", storePrice = 49.99m, amount = 4000, order = 4, labelColor = IAPShopFirstPurchaseLabelColor.gold },
        new PackageData { ID = IAPShopPackageID.coins_smallPackOfCoins, section = IAPShopSection.sectionCoins, costInDiamonds = 10, amount = 1000, order = 0 },
        new PackageData { ID = IAPShopPackageID.coins_mediumPackOfCoins, section = IAPShopSection.sectionCoins, costInDiamonds = 50, amount = 5500, order = 1 },
        new PackageData { ID = IAPShopPackageID.coins_bigPackOfCoins, section = IAPShopSection.sectionCoins, costInDiamonds = 100, amount = 12000, order = 2, bigOffer = true },
        new PackageData { ID = IAPShopPackageID.coins_hugePackOfCoins, section = IAPShopSection.sectionCoins, costInDiamonds = 500, amount = 65000, order = 3 },
        new PackageData { ID = IAPShopPackageID.bundle_BeginnersBundle1, section = IAPShopSection.sectionBundles, productId = "bundle_beginners_1", storePrice = 2.99m, order = 0, bigOffer = true, bundleColor = IAPShopBundleColor.yellow, rewards = "Coin:5000;Diamond:60" },
    };

    /// <summary>
    /// The section order in use: the default until a config gives another.
    /// </summary>
    public static IAPShopSection[] SectionsOrder = (IAPShopSection[])sectionsOrderFallback.Clone();

    private static readonly List<PackageData> packages = CopyFallbackPackages();

    public static void InitializeSections(Dictionary<string, object> parameters)
    {
        object value;
        if (parameters == null || !parameters.TryGetValue(SECTIONS_ORDER, out value) || value == null)
        {
            Debug.LogWarning("IAP shop config: no " + SECTIONS_ORDER + "; the section order stays");
            return;
        }
        List<IAPShopSection> order = new List<IAPShopSection>();
        foreach (string name in value.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            IAPShopSection section;
            if (Enum.TryParse(name.Trim(), out section) && section != IAPShopSection.Default && !order.Contains(section))
            {
                order.Add(section);
            }
            else
            {
                Debug.LogWarning("IAP shop config: unknown section " + name);
            }
        }
        if (order.Count > 0)
        {
            SectionsOrder = order.ToArray();
        }
    }

    public static void InitializeCoinsPackages(Dictionary<string, object> parameters)
    {
        ApplyPackageValues(parameters, IAPShopSection.sectionCoins);
    }

    public static void InitializeDimondsPackages(Dictionary<string, object> parameters)
    {
        ApplyPackageValues(parameters, IAPShopSection.sectionDiamonds);
    }

    /// <summary>
    /// The packages of one section, in their order.
    /// </summary>
    public static List<PackageData> GetPackages(IAPShopSection section)
    {
        List<PackageData> list = packages.FindAll(p => p.section == section);
        list.Sort((a, b) => a.order.CompareTo(b.order));
        return list;
    }

    public static List<PackageData> GetAllPackages()
    {
        return new List<PackageData>(packages);
    }

    /// <summary>
    /// The real-money package sold under the store product id; null for any other id.
    /// </summary>
    public static PackageData GetPackage(string productId)
    {
        if (string.IsNullOrEmpty(productId))
        {
            return null;
        }
        return packages.Find(p => p.productId == productId);
    }

    private static void ApplyPackageValues(Dictionary<string, object> parameters, IAPShopSection section)
    {
        if (parameters == null)
        {
            return;
        }
        foreach (PackageData package in packages)
        {
            object value;
            if (package.section != section || !parameters.TryGetValue(package.ID.ToString(), out value) || value == null)
            {
                continue;
            }
            string[] parts = value.ToString().Split(';');
            int amount;
            if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out amount) || amount <= 0)
            {
                Debug.LogWarning("IAP shop config: bad amount for " + package.ID + ": " + value);
                continue;
            }
            package.amount = amount;
            int cost;
            if (parts.Length > 1 && !package.IsRealMoney() && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out cost) && cost >= 0)
            {
                package.costInDiamonds = cost;
            }
        }
    }

    private static List<PackageData> CopyFallbackPackages()
    {
        List<PackageData> list = new List<PackageData>();
        foreach (PackageData package in packagesFallback)
        {
            list.Add(package.Copy());
        }
        return list;
    }
}
