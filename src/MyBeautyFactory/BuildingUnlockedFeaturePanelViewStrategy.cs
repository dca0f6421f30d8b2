/*
 * Fills an unlocked-feature card for a building. It resets the card, wires its touch handlers
 * through the base class, then shows the building image, an optional feature icon and the new
 * badge.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class BuildingUnlockedFeaturePanelViewStrategy : UnlockedFeaturePanelViewStrategy
    {
        public override void SetView(UnlockedFeatureData unlockedItemData, UnlockedFeaturePanelUI unlockedFeatureUI)
        {
            ClearPanel(unlockedFeatureUI);
            base.SetView(unlockedItemData, unlockedFeatureUI);
            unlockedFeatureUI.SetBuildingIcon(unlockedItemData.buildingImage);
            // With no symbol, the icon stays hidden from ClearPanel. In LevelUpScreenInitializer
            // only diagnostic rooms supply one.
            if (unlockedItemData.unlockedFeatureIcon != null)
            {
                unlockedFeatureUI.SetUnlockedFeatureIcon(unlockedItemData.unlockedFeatureIcon);
                unlockedFeatureUI.SetunlockedFeatureIconActive(true);
            }

            unlockedFeatureUI.SetFeatureBadgeNewIconActive(unlockedItemData.doesFeatureBadgeNewAppear);

            unlockedFeatureUI.SetBuildingIconActive(true);
        }
    }
}
