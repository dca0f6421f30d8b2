/*
 * Fills the popup for features without income or relax details. The title and description come
 * from the title database by feature, the description block is always shown, and the building
 * miniature stays hidden from ClearView.
 */
using UnityEngine;

namespace MireTra
{
    public class LockedFeatureStaticsPopupStrategy : LockedFeaturePopupStrategy
    {
        public override void SetView(LockedFeaturePopupData data, LockedFeaturePopup popup)
        {
            ClearView(popup);
            
            popup.SetProperBackgroundActive(data.LockedFeatureType);
            
            // Explicitly true, because ClearView hid the description and this strategy has no
            // level-based variant.
            popup.SetDescriptionActive(true);
            popup.SetTitle(data.LockedFeatureType);
            popup.SetUnlockLevel(data.unlockLevel);
            popup.SetDescription(data.LockedFeatureType);

            popup.SetImageFromResources(data.ResourcePath, data.LockedFeatureType);

            popup.SetExitButtonAction(data.onExitButtonClick);
            popup.SetConfirmButtonAction(data.onConfirmButtonAction);
            popup.SetConfirmLocalize(data.unlockLevel, data.resourceData);

            popup.SetResourcesScroll(data.resourceData);
            popup.SetResourcePanelGlowActive(data.LockedFeatureType);
            
            popup.SetResourcePosition(data.LockedFeatureType);
        }
    }
}
