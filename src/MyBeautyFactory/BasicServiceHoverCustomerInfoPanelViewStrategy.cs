/*
 * Fills the customer info panel for a basic customer: it clears the panel through the base
 * ClearPanel, writes name, coin and experience rewards and star counts, then turns those parts on
 * and applies the basic layout.
 */
namespace MyBeautyFactory
{
    public class BasicServiceHoverCustomerInfoPanelViewStrategy : ServiceHoverCustomerInfoPanelViewStrategy
    {
        public override void SetView(ServiceHoverCustomerInfoPanelData data, ServiceHoverCustomerInfoPanelUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetBasicCustomerName(data.customerNameText);
            panelUI.SetCoinsReward(data.coinsReward);
            panelUI.SetExpReward(data.expReward);
            panelUI.SetStars(data.starsFullfilled, data.totalStarsCount);
            panelUI.SetRequiredProductsVisible(data.requiredProductsVisible);
            // Product data is read only when the list is shown, so requiredProductsData may stay
            // null when requiredProductsVisible is false.
            if (data.requiredProductsVisible)
            {
                panelUI.SetRequiredProducts(data.requiredProductsData);
            }
            panelUI.SetBasicCustomerNameActive(true);
            panelUI.SetCoinsRewardActive(true);
            panelUI.SetExpRewardActive(true);
            panelUI.SetBasicPanelLayout();
        }
    }
}
