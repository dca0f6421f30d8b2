/*
 * Fills a staff panel from its data: it places the avatar, gives the same click action to the
 * avatar and the staff button, and shows the checkmark when the chapter is completed.
 */
using IsoEngine;

namespace MyBeautyFactory
{
    public class StaffServicePanelViewStrategy
    {
        public void SetView(StaffServicePanelData staffServicePanelData, StaffServicePanelUI staffServicePanelUI)
        {
            staffServicePanelUI.SetStaffAvatar(staffServicePanelData.avatarPrefab, staffServicePanelData.onStaffButton);
            staffServicePanelUI.SetStaffButton(staffServicePanelData.onStaffButton);
            staffServicePanelUI.SetCheckmarkActive(staffServicePanelData.isChapterCompleted);
        }
    }
}
