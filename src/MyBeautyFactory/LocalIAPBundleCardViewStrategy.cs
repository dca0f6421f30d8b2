/*
 * Card view for bundles built from parts: hides both bundle roots, fills the header, reward slots
 * and price button, then shows only the local root. Slot placement follows the number of reward
 * entries, through IAPBundleCardUI.SetSlots.
 */
namespace MyBeautyFactory {
    public class LocalIAPBundleCardViewStrategy : IAPBundleCardViewStrategy {
        public override void SetView(IAPBundleCardData iAPBundleCardData, IAPBundleCardUI iAPBundleCardUI) {
            ClearView(iAPBundleCardUI);
            iAPBundleCardUI.SetHeaderBg(iAPBundleCardData.headerBgSprite);
            iAPBundleCardUI.SetHeaderText(iAPBundleCardData.headerText);
            iAPBundleCardUI.SetSlots(iAPBundleCardData.rewardSlotsData);
            iAPBundleCardUI.SetCardButton(iAPBundleCardData.onCardClicked, iAPBundleCardData.priceText);
            iAPBundleCardUI.SetLocalBundleObjectActive(true);
        }
    }
}
