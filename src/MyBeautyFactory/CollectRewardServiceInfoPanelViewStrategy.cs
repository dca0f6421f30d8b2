/*
 * Fills the info panel for a reward that can be collected. After ClearView it sets the localized
 * facility name and the left info text, wires the action button and writes the coin and exp
 * amounts. It then turns on the background, the button, the left text and both reward panels.
 */
namespace MyBeautyFactory
{
    public class CollectRewardServiceInfoPanelViewStrategy : ServiceInfoPanelViewStrategy
    {
        public override void SetView(ServiceInfoPanelData serviceInfoPanelData, ServiceInfoPanelUI serviceInfoPanelUI)
        {
            ClearView(serviceInfoPanelUI);
            serviceInfoPanelUI.SetTreatmentRoomNameText(serviceInfoPanelData.facilityNameTerm);
            serviceInfoPanelUI.SetActionButton(serviceInfoPanelData.actionButtonData);
            serviceInfoPanelUI.SetTreatmentInfoLeftText(serviceInfoPanelData.treatmentInfoLeftTerm);
            serviceInfoPanelUI.SetCoinsAmountText(serviceInfoPanelData.coinsReward);
            serviceInfoPanelUI.SetExpAmountText(serviceInfoPanelData.expReward);
            serviceInfoPanelUI.SetTreatmentInfoPanelBgActive(true);
            serviceInfoPanelUI.SetActionButtonActive(true);
            serviceInfoPanelUI.SetTreatmentInfoLeftTextActive(true);
            serviceInfoPanelUI.SetCoinsRewardPanelActive(true);
            serviceInfoPanelUI.SetExpRewardPanelActive(true);
        }
    }
}
