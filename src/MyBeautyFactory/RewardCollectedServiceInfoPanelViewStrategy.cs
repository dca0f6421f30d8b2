/*
 * Shows the leanest info panel. After ClearView only the localized facility name is set and the
 * centre info text is turned on; nothing else is enabled here.
 */
namespace MyBeautyFactory
{
    public class RewardCollectedServiceInfoPanelViewStrategy : ServiceInfoPanelViewStrategy
    {
        public override void SetView(ServiceInfoPanelData serviceInfoPanelData, ServiceInfoPanelUI serviceInfoPanelUI)
        {
            ClearView(serviceInfoPanelUI);
            serviceInfoPanelUI.SetTreatmentRoomNameText(serviceInfoPanelData.facilityNameTerm);
            serviceInfoPanelUI.SetTreatmentInfoCenterTextActive(true);
        }
    }
}
