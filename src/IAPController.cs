using System;
using System.Collections.Generic;
using Hospital;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's side of in-app purchases. At start every real-money package of IAPShopConfig is
/// registered with the store; a purchase goes to the store and only a paid purchase whose receipt
/// matches it grants the package (coins, diamonds or the bundle's contents), marks the product
/// bought, reports the transaction, advances the timed offers and thanks the player. A product that
/// is no shop package (a lootbox's) is fetched from the store when bought and, once paid, goes to
/// the buyer's own success action only. A purchase the store does not pay grants nothing and ends
/// as failed.
/// </summary>
public class IAPController : MonoBehaviour
{
    public static IAPController instance;

    /// <summary>
    /// Coin icon for the coin particles of the ad rewards.
    /// </summary>
    public Sprite coinsSprite;

    private bool initialized;

    private bool purchaseInProgress;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Debug.LogWarning("Multiple instances of IAPController were found!");
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        InitializePurchasing();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// True once the store knows the shop's products.
    /// </summary>
    public bool IsInitialized()
    {
        return initialized;
    }

    /// <summary>
    /// Buys a store product. onSuccess runs after the package is granted, onFailure when the store
    /// could not sell it or did not take the payment. isTimedOffer marks a purchase made from a
    /// timed offer's message. A product bought as no shop package (isShopPackage false, or one the
    /// shop does not hold, as a lootbox's) grants nothing here: onSuccess gives what was bought.
    /// </summary>
    public void BuyProductID(string productId, bool isTimedOffer = false, Action onFailure = null, Action onSuccess = null, bool isShopPackage = true)
    {
        if (!IsInitialized())
        {
            Debug.LogWarning("IAP: purchase of " + productId + " before the store is initialized");
            Fail(onFailure);
            return;
        }
        if (purchaseInProgress)
        {
            Debug.LogWarning("IAP: a purchase is already in progress; " + productId + " was not bought");
            Fail(onFailure);
            return;
        }
        Product product = StoreStandIn.WithID(productId);
        if (product == null && !string.IsNullOrEmpty(productId))
        {
            // A product sold outside the shop (a lootbox's) is fetched from the store as it is
            // bought; its price is the store's and shows nowhere in the game.
            product = StoreStandIn.AddProduct(productId, ProductType.Consumable, 0m, IAPShopConfig.STORE_CURRENCY);
        }
        if (product == null || !product.availableToPurchase)
        {
            Debug.LogWarning("IAP: product " + productId + " is not sold by the store");
            Fail(onFailure);
            return;
        }

        Debug.Log("IAP: buying " + productId + (isTimedOffer ? " from a timed offer" : string.Empty));
        purchaseInProgress = true;
        SetFadeActive(true);
        StoreStandIn.Purchase(productId,
            paidProduct => OnPurchasePaid(paidProduct, isShopPackage, onFailure, onSuccess),
            (failedProduct, reason) => OnPurchaseFailed(failedProduct, reason, onFailure));
    }

    /// <summary>
    /// Diamonds of the real-money package sold under the product id; 0 for any other id.
    /// </summary>
    public int GetDiamondAmount(string productId)
    {
        IAPShopConfig.PackageData package = IAPShopConfig.GetPackage(productId);
        return package != null && package.section == IAPShopSection.sectionDiamonds ? package.amount : 0;
    }

    /// <summary>
    /// Coins of the smallest coin package of the shop; 0 when the shop sells no coins.
    /// </summary>
    public int GetSmallCoinPackageAmount()
    {
        int smallest = 0;
        foreach (IAPShopConfig.PackageData package in IAPShopConfig.GetPackages(IAPShopSection.sectionCoins))
        {
            if (package.amount > 0 && (smallest == 0 || package.amount < smallest))
            {
                smallest = package.amount;
            }
        }
        return smallest;
    }

    /// <summary>
    /// The store's localized price of the product; empty when the store does not sell it.
    /// </summary>
    public string GetPrizeByProductID(string productId)
    {
        Product product = StoreStandIn.WithID(productId);
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    private void InitializePurchasing()
    {
        int registered = 0;
        foreach (IAPShopConfig.PackageData package in IAPShopConfig.GetAllPackages())
        {
            if (!package.IsRealMoney())
            {
                continue;
            }
            StoreStandIn.AddProduct(package.productId, ProductType.Consumable, package.storePrice, IAPShopConfig.STORE_CURRENCY);
            registered++;
        }
        initialized = true;
        Debug.Log("IAP: store initialized with " + registered + " products");
    }

    private void OnPurchasePaid(Product product, bool isShopPackage, Action onFailure, Action onSuccess)
    {
        purchaseInProgress = false;
        SetFadeActive(false);

        if (!IAPReceiptHelper.IsReceiptValid(product))
        {
            Debug.LogError("IAP: the receipt of " + product.definition.id + " does not match the purchase; nothing is granted");
            ReportTransaction(IAPResult.FRAUD, product);
            Fail(onFailure);
            return;
        }

        IAPShopConfig.PackageData package = isShopPackage ? IAPShopConfig.GetPackage(product.definition.id) : null;
        if (package == null)
        {
            Debug.Log("IAP: paid product " + product.definition.id + " is no shop package; the buyer gives what was bought");
            GameState.Get().AddIAPDone(product.definition.id);
            ReportTransaction(IAPResult.PURCHASE, product);
            if (onSuccess != null)
            {
                onSuccess();
            }
            if (SaveDynamoConnector.Instance != null)
            {
                SaveDynamoConnector.Instance.InstantSave();
            }
            return;
        }

        ResourceType shownResource = Grant(package);
        GameObject shop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup);
        if (shop != null)
        {
            shop.GetComponent<IAPShopUI>().RefreshCurrencyAmount();
        }
        GameState.Get().AddIAPDone(product.definition.id);
        ReportTransaction(IAPResult.PURCHASE, product);

        if (TimeOffersController.Instance != null)
        {
            TimeOffersController.Instance.OnIAPSuccessBought(product.definition.id);
        }
        NotificationCenter.Instance.OnIAPSuccessBought.Invoke(new BaseNotificationEventArgs(product.definition.id));

        if (onSuccess != null)
        {
            onSuccess();
        }

        ShowThankYou(shownResource);

        if (SaveDynamoConnector.Instance != null)
        {
            SaveDynamoConnector.Instance.InstantSave();
        }
    }

    private void OnPurchaseFailed(Product product, PurchaseFailureReason reason, Action onFailure)
    {
        purchaseInProgress = false;
        SetFadeActive(false);
        Debug.Log("IAP: purchase of " + (product != null ? product.definition.id : "an unknown product") + " failed: " + reason);
        if (product != null)
        {
            ReportTransaction(IAPResult.CANCEL, product);
        }
        Fail(onFailure);
    }

    /// <summary>
    /// Puts the package into GameState and flies its rewards to the HUD; answers the currency the
    /// thank-you popup shows.
    /// </summary>
    private ResourceType Grant(IAPShopConfig.PackageData package)
    {
        List<GiftReward> rewards = package.CreateRewards();
        foreach (GiftReward reward in rewards)
        {
            reward.EconomySource = EconomySource.IAP;
            reward.Collect();
            reward.RunCollectAnimation();
        }
        Debug.Log("IAP: granted " + package.ID + " (" + rewards.Count + " rewards)");
        return package.section == IAPShopSection.sectionCoins ? ResourceType.Coin : ResourceType.Diamonds;
    }

    private void ShowThankYou(ResourceType resourceType)
    {
        GameObject panel = UIManager.onGetPanelReference(UiPanel.BuyIAPThankYouPopup);
        BuyIAPThankYouPopupInitializer thankYou = panel != null ? panel.GetComponent<BuyIAPThankYouPopupInitializer>() : null;
        if (thankYou != null)
        {
            thankYou.Open(resourceType);
        }
    }

    private static void ReportTransaction(IAPResult result, Product product)
    {
        if (DeltaDNAController.instance != null)
        {
            DeltaDNAController.instance.ReportTransactionIAP(result, product);
        }
    }

    private static void SetFadeActive(bool active)
    {
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder == null || holder.iapFade == null)
        {
            return;
        }
        if (active)
        {
            holder.iapFade.Show();
        }
        else
        {
            holder.iapFade.Hide();
        }
    }

    private static void Fail(Action onFailure)
    {
        if (onFailure != null)
        {
            onFailure();
        }
    }
}
