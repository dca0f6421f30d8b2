/*
 * Fills a card for an unlocked medicine: after the reset and touch wiring, it sets and shows the
 * medicine image and toggles the new badge from the data.
 */
namespace MyBeautyFactory
{
    public class MedicineUnlockedFeaturePanelViewStrategy : UnlockedFeaturePanelViewStrategy
    {
        public override void SetView(UnlockedFeatureData unlockedItemData, UnlockedFeaturePanelUI unlockedFeatureUI)
        {
            ClearPanel(unlockedFeatureUI);
            base.SetView(unlockedItemData, unlockedFeatureUI);
            unlockedFeatureUI.SetMedicineImage(unlockedItemData.medicineImage);
            unlockedFeatureUI.SetFeatureBadgeNewIconActive(unlockedItemData.doesFeatureBadgeNewAppear);
            unlockedFeatureUI.SetMedicineIconActive(true);
        }
    }
}
