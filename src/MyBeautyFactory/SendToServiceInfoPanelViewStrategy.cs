/*
 * Fills the info panel with what a service needs. After ClearView it sets the facility name and
 * action button, rebuilds the required-medicine list from the data and formats the required time.
 * It then shows the background, the button, the medicine list and the time panel.
 */
namespace MyBeautyFactory
{
    public class SendToServiceInfoPanelViewStrategy : ServiceInfoPanelViewStrategy
    {
        public override void SetView(ServiceInfoPanelData serviceInfoPanelData, ServiceInfoPanelUI serviceInfoPanelUI)
        {
            ClearView(serviceInfoPanelUI);
            serviceInfoPanelUI.SetTreatmentRoomNameText(serviceInfoPanelData.facilityNameTerm);
            serviceInfoPanelUI.SetActionButton(serviceInfoPanelData.actionButtonData);
            serviceInfoPanelUI.SetrequiredMedicinesList(serviceInfoPanelData.requiredMedicines);
            serviceInfoPanelUI.SetRequiredTimeText(serviceInfoPanelData.requiredTimeSeconds);
            serviceInfoPanelUI.SetTreatmentInfoPanelBgActive(true);
            serviceInfoPanelUI.SetActionButtonActive(true);
            serviceInfoPanelUI.SetRequiredMedicinesListActive(true);
            serviceInfoPanelUI.SetRequiredTimePanelActive(true);
        }
    }
}
