/*
 * Fills the customer info panel for a premium customer: the same name, reward and star content as
 * the basic view, plus an info button, a timer driven by data.patient and required enhancements,
 * finished with the premium layout.
 */
namespace MyBeautyFactory
{
    public class PremiumServiceHoverCustomerInfoPanelViewStrategy : ServiceHoverCustomerInfoPanelViewStrategy
    {
        public override void SetView(ServiceHoverCustomerInfoPanelData data, ServiceHoverCustomerInfoPanelUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetPremiumCustomerName(data.customerNameText);
            panelUI.SetCoinsReward(data.coinsReward);
            panelUI.SetExpReward(data.expReward);
            panelUI.SetStars(data.starsFullfilled, data.totalStarsCount);
            panelUI.SetRequiredProductsVisible(data.requiredProductsVisible);
            // Enhancements follow the product list here: the enhancement rows are shown and their
            // data is read only when requiredProductsVisible is true.
            if (data.requiredProductsVisible)
            {
                panelUI.SetRequiredProducts(data.requiredProductsData);
                panelUI.SetEnchancementsActive(true);
                panelUI.SetRequiredEnchancements(data.requiredEnchancementsData);
            }
            panelUI.SetInfoButton(data.onInfoButtonClicked);
            panelUI.SetTimerCoroutine(data.patient);
            panelUI.SetTimerObjectActive(true);
            panelUI.SetPremiumCustomerNameActive(true);
            panelUI.SetInfoButtonActive(true);
            panelUI.SetCoinsRewardActive(true);
            panelUI.SetExpRewardActive(true);
            panelUI.SetPremiumPanelLayout();
        }
    }
}
