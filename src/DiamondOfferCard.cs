/// <summary>
/// Represents a diamond pack whose reward is looked up by its IAP product id. Outside test builds,
/// TryToBuy sends the purchase through IAPController, so LocalBuy only credits diamonds in a test
/// build.
/// </summary>
public class DiamondOfferCard : OfferCard
{
    int sectionOrder;
    public IAPShopFirstPurchaseLabelColor FirstPurchaseLabelColor;

    public DiamondOfferCard(IAPShopPackageID ID, int order, int costInDiamonds, bool bigOffer, int sectionOrder, string iapProductId, string decisionPoint, IAPShopFirstPurchaseLabelColor firstPurchaseLabelColor) : base(ID, order, costInDiamonds, bigOffer, iapProductId, decisionPoint)
    {
        this.sectionOrder = sectionOrder;
        this.FirstPurchaseLabelColor = firstPurchaseLabelColor;
    }

    public int GetAmountReward()
    {
        return IAPController.instance.GetDiamondAmount(this.iapProductId);
    }

    protected override void LocalBuy(System.Action onSuccess)
    {
        // Outside a test build nothing happens here, and onSuccess is not invoked in either
        // branch.
        if (ReferenceHolder.Get(false).IAPShopController.isTestBuild)
        {
            GameState.Get(false).AddDiamonds(GetAmountReward(), EconomySource.TestModeIAP, true);
            GameState.Get(false).IAPBoughtLately = true;
        }
    }

    protected override BaseAnalyticParams GetAnalyticData()
    {
        return null;
    }
}
