/*
 * Represents a bundle offer bought with diamonds through LocalBuy, which OfferCard.TryToBuy calls
 * for cards with no IAP product id or in test builds. If the player lacks the diamonds, the shop
 * opens on its diamonds section instead of charging.
 */
using MyBeautyFactory;
using System;

public class BundleOfferCard : OfferCard
{
    public IAPShopBundleColor Color;
    private int sectionOrder;

    public BundleOfferCard(IAPShopPackageID ID, int order, int costInDiamonds, bool bigOffer, int sectionOrder, string iapProductId, string decisionPoint, IAPShopBundleColor Color = IAPShopBundleColor.none) : base(ID, order, costInDiamonds, bigOffer, iapProductId, decisionPoint)
    {
        this.Color = Color;
        this.sectionOrder = sectionOrder;
    }

    protected override BaseAnalyticParams GetAnalyticData()
    {
        return null;
    }

    protected override void LocalBuy(System.Action onSuccess)
    {
        // Test builds grant the bundle without checking or spending diamonds. They only flag the
        // recent purchase and run the success callback.
        if (ReferenceHolder.Get(false).IAPShopController.isTestBuild)
        {
            float animationsDelay = 0.3f;
            GameState.Get(false).IAPBoughtLately = true;
            onSuccess?.Invoke();
            return;
        }

        // A balance exactly equal to the cost is enough: 50 diamonds buys a 50-diamond bundle and
        // leaves 0.
        if (GameState.Get(false).DiamondAmount >= costInDiamonds)
        {
            GameState.Get(false).RemoveDiamonds(costInDiamonds, EconomySource.IAPShopBundle, true);

            float animationsDelay = 0.3f;
            GameState.Get(false).IAPBoughtLately = true;

            onSuccess?.Invoke();
        }
        else
        {
            // This is set before the shop opens, so analytics attribute the visit to missing
            // diamonds.
            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
            IAPShopUI uiController = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
            UIManager.onShowPanel(UiPanel.IAPShopPopup);
            uiController.Open(IAPShopSection.sectionDiamonds);
            MessageController.instance.ShowMessage(1);
            AnalyticsController.instance.ReportDecisionPoint(DecisionPoint.missing_resources_closed, 1);
        }
    }

    public virtual bool IsAccesibleToPlayer()
    {
        return true;
    }
}
