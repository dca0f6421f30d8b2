/*
 * Fills the locked-feature popup for an income station. After ClearView resets the shared parts,
 * it shows the building miniature. It shows the income stats block once the unlock level is
 * reached, or the general description while the feature is still locked. It then sets the title,
 * unlock text, art, buttons, resource slots and the income amount, time and chance values.
 */
using UnityEngine;

namespace MireTra
{
    public class LockedFeatureIncomePopupStrategy : LockedFeaturePopupStrategy
    {
        public override void SetView(LockedFeaturePopupData data, LockedFeaturePopup popup)
        {
            ClearView(popup);
            
            popup.SetProperBackgroundActive(data.LockedFeatureType);
            
            popup.SetBuildingMiniatureActive(true);
            popup.SetIncomeDescriptionActive(data.unlockLevel);
            popup.SetDescriptionActive(data.unlockLevel);
            popup.SetTitle(data.LockedFeatureType, data.customTitleTerm);
            popup.SetUnlockLevel(data.unlockLevel);

            popup.SetIncomeHeader(data.incomeHeader);
            popup.SetBuildingMiniature(data.buildingImage);
            popup.SerBuildingMiniaturePosition(data.unlockLevel);
            
            // The description term comes from incomeHeader, the same term that the income header
            // shows.
            popup.SetDescription(data.incomeHeader);
            popup.SetImageFromResources(data.ResourcePath, data.LockedFeatureType);

            popup.SetExitButtonAction(data.onExitButtonClick);
            popup.SetConfirmButtonAction(data.onConfirmButtonAction);
            popup.SetConfirmLocalize(data.unlockLevel, data.resourceData);

            popup.SetResourcesScroll(data.resourceData);
            popup.SetResourcePanelGlowActive(data.LockedFeatureType);

            popup.SetResourcePosition(data.LockedFeatureType);
            popup.SetIncomeData(data.incomeData);
        }
    }
}
