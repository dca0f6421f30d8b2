/*
 * Card view for bundles that are drawn as one image: hides both bundle roots, sets the image and
 * the price button, then shows only the delta root.
 */
namespace MyBeautyFactory {
    public class DeltaIAPBundleCardViewStrategy : IAPBundleCardViewStrategy {
        public override void SetView(IAPBundleCardData iAPBundleCardData, IAPBundleCardUI iAPBundleCardUI) {
            ClearView(iAPBundleCardUI);
            iAPBundleCardUI.SetDeltaImage(iAPBundleCardData.deltaImageSprite);
            iAPBundleCardUI.SetCardButton(iAPBundleCardData.onCardClicked, iAPBundleCardData.priceText);
            iAPBundleCardUI.SetDeltaBundleObjectActive(true);
        }
    }
}
