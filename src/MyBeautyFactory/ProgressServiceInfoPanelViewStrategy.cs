/*
 * Fills the info panel with a progress bar. After ClearView it sets the facility name, the action
 * button and the left info text, then shows those plus the background and the bar. The bar's value
 * is not set here; callers reach it through ServiceInfoPanelController.GetProgressbar.
 */
namespace MyBeautyFactory
{
    public class ProgressServiceInfoPanelViewStrategy : ServiceInfoPanelViewStrategy
    {
        public override void SetView(ServiceInfoPanelData serviceInfoPanelData, ServiceInfoPanelUI serviceInfoPanelUI)
        {
            ClearView(serviceInfoPanelUI);
            serviceInfoPanelUI.SetTreatmentRoomNameText(serviceInfoPanelData.facilityNameTerm);
            serviceInfoPanelUI.SetActionButton(serviceInfoPanelData.actionButtonData);
            serviceInfoPanelUI.SetTreatmentInfoLeftText(serviceInfoPanelData.treatmentInfoLeftTerm);
            serviceInfoPanelUI.SetTreatmentInfoPanelBgActive(true);
            serviceInfoPanelUI.SetActionButtonActive(true);
            serviceInfoPanelUI.SetTreatmentInfoLeftTextActive(true);
            serviceInfoPanelUI.SetProgressbarActive(true);
        }
    }
}
