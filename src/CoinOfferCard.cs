using System;
using MyBeautyFactory;

/// <summary>
/// A pack of coins in the coin section. Coins are bought with diamonds; a pack with a store product
/// id is sold for real money through IAPController instead.
/// </summary>
public class CoinOfferCard : OfferCard
{
    private int sectionOrder;
    private int amount;

    public CoinOfferCard(IAPShopPackageID ID, int order, int costInDiamonds, bool bigOffer, int sectionOrder, int amount, string iapProductId, string decisionPoint) : base(ID, order, costInDiamonds, bigOffer, iapProductId, decisionPoint)
    {
        this.sectionOrder = sectionOrder;
        this.amount = amount;
    }

    /// <summary>
    /// Coins the pack gives.
    /// </summary>
    public int GetRewardAmount()
    {
        return amount;
    }

    protected override BaseAnalyticParams GetAnalyticData()
    {
        return null;
    }

    /// <summary>
    /// Takes the pack's price in diamonds and gives its coins, shown at once in the shop's balance.
    /// Without enough diamonds nothing is taken and the shop turns to the diamond section.
    /// </summary>
    protected override void LocalBuy(Action onSuccess)
    {
        if (IsIAPOffer())
        {
            return;
        }

        if (GameState.Get(false).RemoveDiamonds(costInDiamonds, EconomySource.IAPShopBundle, true))
        {
            GameState.Get(false).AddCoins(amount, EconomySource.IAPShopBundle, true);
            UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().RefreshCurrencyAmount();
            onSuccess?.Invoke();
        }
        else
        {
            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
            IAPShopUI uiController = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
            UIManager.onShowPanel(UiPanel.IAPShopPopup);
            uiController.Open(IAPShopSection.sectionDiamonds);
            MessageController.instance.ShowMessage(1);
        }
    }
}
