/*
 * Base of the card strategies: SetView wires the data's pointer callbacks, and ClearPanel hides
 * every optional part and removes handlers. Subclasses call ClearPanel first and then
 * base.SetView, so a reused card shows nothing from its previous data.
 */
namespace MyBeautyFactory
{
    public abstract class UnlockedFeaturePanelViewStrategy
    {
        public virtual void SetView(UnlockedFeatureData unlockedItemData, UnlockedFeaturePanelUI unlockedFeatureUI)
        {
            // Null callbacks are passed straight on to the TouchHandler.
            unlockedFeatureUI.SetOnPointerDown(unlockedItemData.onPointerDown);
            unlockedFeatureUI.SetOnPointerUp(unlockedItemData.onPointerUp);
        }

        protected void ClearPanel(UnlockedFeaturePanelUI unlockedFeatureUI)
        {
            unlockedFeatureUI.SetBuildingIconActive(false);
            unlockedFeatureUI.SetGiftPanelActive(false);
            unlockedFeatureUI.SetMedicineIconActive(false);
            unlockedFeatureUI.SetGiftImageActive(false);
            unlockedFeatureUI.SetStoryChapterTextActive(false);
            unlockedFeatureUI.SetunlockedFeatureIconActive(false);
            unlockedFeatureUI.SetStoryChapterBackgroundImage(false);
            unlockedFeatureUI.SetStoryCharacterIconActive(false);
            unlockedFeatureUI.SetFeatureBadgeNewIconActive(false);

            // Handlers are cleared here and set again in base.SetView. Calling base.SetView before
            // ClearPanel would drop the new handlers.
            unlockedFeatureUI.ClearTouchHandlers();
        }
    }
}
