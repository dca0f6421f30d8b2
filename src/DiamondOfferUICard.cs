/*
 * Shows a diamond offer card whose badges, background sprite and old-price text depend on whether
 * its product has been bought before. Initialize subscribes to the purchase-success notification.
 * A notification for this card's product, or the app resuming, rebuilds the layout and then
 * refreshes the data, so the first-purchase look turns off once the purchase is recorded.
 */
using Hospital;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DiamondOfferUICard : OfferUICard
{
    [SerializeField] protected TextMeshProUGUI OldPriceAmount;
    [SerializeField] protected Image FirstPurchaseBg;
    [SerializeField] protected GameObject FirstPurchaseLabelBadge, FirstPurchaseMostPopularBadge, DiscountMoreBadge, BestValue;

    public override bool IsAccesibleToPlayer()
    {
        return true;
    }

    public override void RefreshData()
    {
        base.RefreshData();
        SetIAPRewardAmount(((DiamondOfferCard)(object)model).GetAmountReward().ToString());
    }

    public override void Initialize()
    {
        base.Initialize();
        // Removing the handler before adding it keeps a repeated Initialize from registering it
        // twice; OnDestroy removes it again.
        NotificationCenter.Instance.OnIAPSuccessBought.Notification -= OnIAPSuccessBought_Notification;
        NotificationCenter.Instance.OnIAPSuccessBought.Notification += OnIAPSuccessBought_Notification;
    }
    private void OnDestroy()
    {
        NotificationCenter.Instance.OnIAPSuccessBought.Notification -= OnIAPSuccessBought_Notification;
    }
    private void OnIAPSuccessBought_Notification(BaseNotificationEventArgs eventArgs)
    {
        if (model != null && model.iapProductId == eventArgs.message)
        {
            SetCreativeLayout();
            RefreshData();
        }
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        // Runs only on resume, so a purchase recorded while the app was paused is reflected.
        if (!pauseStatus)
        {
            SetCreativeLayout();
            RefreshData();
        }

    }
    private void SetBadges(bool isFirstPurchase)
    {
        // Each badge is optional; the first-purchase badges and the discount and best-value badges
        // are always set to opposite states.
        if (FirstPurchaseLabelBadge != null)
        {
            FirstPurchaseLabelBadge.SetActive(isFirstPurchase);
        }
        if (FirstPurchaseMostPopularBadge != null)
        {
            FirstPurchaseMostPopularBadge.SetActive(isFirstPurchase);
        }
        if (DiscountMoreBadge != null)
        {
            DiscountMoreBadge.SetActive(!isFirstPurchase);
        }
        if (BestValue != null)
        {
            BestValue.SetActive(!isFirstPurchase);
        }
    }
    protected override void SetCreativeLayout()
    {
        creativeParent.SetActive(model.IsCreative());
        bool IsFirstPurchase = this.IsFirstPurchase();
        SetBadges(IsFirstPurchase);
        if (FirstPurchaseBg)
        {
            IAPShopFirstPurchaseLabelColor color = ((DiamondOfferCard)(object)model).FirstPurchaseLabelColor;
            Sprite firstPurchaseSprite = ResourcesHolder.Get().GetFirstPurchaseLabelSprite(color);
            if (firstPurchaseSprite != null && FirstPurchaseBg != null)
            {
                FirstPurchaseBg.sprite = firstPurchaseSprite;
            }
        }
        if (OldPriceAmount != null)
        {
            if (IsFirstPurchase)
            {
                OldPriceAmount.gameObject.SetActive(true);
                // Shows half the reward using integer division; for example, a reward of 1000
                // shows 500 and a reward of 25 shows 12.
                OldPriceAmount.SetText((((DiamondOfferCard)(object)model).GetAmountReward() / 2).ToString());
            }
            else
            {
                OldPriceAmount.gameObject.SetActive(false);
            }
        }

    }

    private bool IsFirstPurchase()
    {
        // With no model the card counts as a first purchase; otherwise it does until GameState
        // records the product's IAP as done.
        if (model == null) return true;
        return !GameState.Get(false).IsIAPDone(model.iapProductId);
    }
}
