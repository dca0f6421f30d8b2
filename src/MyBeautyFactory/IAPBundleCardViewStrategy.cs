/*
 * Base for bundle card views: ClearView hides both bundle roots, so a subclass that calls it first
 * and then turns on its own root leaves just one visible.
 */
namespace MyBeautyFactory {
    public abstract class IAPBundleCardViewStrategy {
        public abstract void SetView(IAPBundleCardData iAPBundleCardData, IAPBundleCardUI iAPBundleCardUI);

        public void ClearView(IAPBundleCardUI iAPBundleCardUI) {
            iAPBundleCardUI.SetDeltaBundleObjectActive(false);
            iAPBundleCardUI.SetLocalBundleObjectActive(false);
        }
    }
}
