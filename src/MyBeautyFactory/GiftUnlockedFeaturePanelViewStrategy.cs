/*
 * Fills a card for a level-up gift: after the reset and touch wiring, it shows the "+amount"
 * label, the small icon and the large image inside the gift panel.
 */
namespace MyBeautyFactory
{
    public class GiftUnlockedFeaturePanelViewStrategy : UnlockedFeaturePanelViewStrategy
    {
        public override void SetView(UnlockedFeatureData unlockedItemData, UnlockedFeaturePanelUI unlockedFeatureUI)
        {
            ClearPanel(unlockedFeatureUI);
            base.SetView(unlockedItemData, unlockedFeatureUI);
            unlockedFeatureUI.SetGiftItemAmount(unlockedItemData.giftAmount);
            // A null miniature hides the small icon, as SetGiftIcon toggles it by the sprite.
            unlockedFeatureUI.SetGiftIcon(unlockedItemData.giftMiniature);
            unlockedFeatureUI.SetGiftImage(unlockedItemData.giftImage);
            unlockedFeatureUI.SetGiftPanelActive(true);
            unlockedFeatureUI.SetGiftImageActive(true);
        }
    }
}
