/*
 * Fills the info panel with the facility's localized name, its image and the action button. It
 * then shows the background, the button, the image and the right-hand info text, whose content
 * this code never sets.
 */
namespace MyBeautyFactory
{
    public class MissingFacilityServiceInfoPanelViewStrategy : ServiceInfoPanelViewStrategy
    {
        public override void SetView(ServiceInfoPanelData serviceInfoPanelData, ServiceInfoPanelUI serviceInfoPanelUI)
        {
            ClearView(serviceInfoPanelUI);
            serviceInfoPanelUI.SetTreatmentRoomNameText(serviceInfoPanelData.facilityNameTerm);
            serviceInfoPanelUI.SetActionButton(serviceInfoPanelData.actionButtonData);
            serviceInfoPanelUI.SetServiceFacilityImage(serviceInfoPanelData.facilityImage);
            serviceInfoPanelUI.SetTreatmentInfoPanelBgActive(true);
            serviceInfoPanelUI.SetActionButtonActive(true);
            serviceInfoPanelUI.SetServiceFacilityImageActive(true);
            serviceInfoPanelUI.SetTreatmentInfoRightTextActive(true);
        }
    }
}
