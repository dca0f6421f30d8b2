/*
 * Fills the locked-feature popup for a relax room. After ClearView, it shows the building
 * miniature. It shows the relax description once the unlock level is reached, or the general
 * description while the room is still locked. It then sets the title, unlock text, art, buttons
 * and resource slots, with no income values.
 */
using UnityEngine;

namespace MireTra
{
    public class LockedFeatureRelaxPopupStrategy : LockedFeaturePopupStrategy
    {
        public override void SetView(LockedFeaturePopupData data, LockedFeaturePopup popup)
        {
            ClearView(popup);
            
            popup.SetProperBackgroundActive(data.LockedFeatureType);
            
            popup.SetBuildingMiniatureActive(true);
            popup.SetRelaxDescriptionActive(data.unlockLevel);
            popup.SetDescriptionActive(data.unlockLevel);
            popup.SetTitle(data.LockedFeatureType, data.customTitleTerm);
            popup.SetUnlockLevel(data.unlockLevel);

            popup.SetBuildingMiniature(data.buildingImage);
            popup.SerBuildingMiniaturePosition(data.unlockLevel);

            popup.SetRelaxDescription(data.relaxDescription);
            // The general description uses one fixed term for every relax room, while the
            // room-specific text goes to the relax description.
            popup.SetDescription("SHOP_DESCRIPTIONS/RELAX_ZONE");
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
