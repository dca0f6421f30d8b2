/*
 * Fills a card for a story chapter. After the reset and touch wiring, it shows the chapter text,
 * the character image, the feature icon, the badge and the chapter background.
 */
namespace MyBeautyFactory
{
    public class StoryChapterUnlockedFeaturePanelViewStrategy : UnlockedFeaturePanelViewStrategy
    {
        public override void SetView(UnlockedFeatureData unlockedItemData, UnlockedFeaturePanelUI unlockedFeatureUI)
        {
            ClearPanel(unlockedFeatureUI);
            base.SetView(unlockedItemData, unlockedFeatureUI);
            unlockedFeatureUI.SetStoryChapterText(unlockedItemData.storyChapterText);
            unlockedFeatureUI.SetStoryCharacterIcon(unlockedItemData.storyCharacterImage);
            // The feature icon is shown here without a null check, unlike in the building
            // strategy.
            unlockedFeatureUI.SetUnlockedFeatureIcon(unlockedItemData.unlockedFeatureIcon);
            unlockedFeatureUI.SetFeatureBadgeNewIconActive(unlockedItemData.doesFeatureBadgeNewAppear);
            unlockedFeatureUI.SetStoryChapterTextActive(true);
            unlockedFeatureUI.SetStoryCharacterIconActive(true);
            unlockedFeatureUI.SetunlockedFeatureIconActive(true);
            unlockedFeatureUI.SetStoryChapterBackgroundImage(true);
        }
    }
}
