/*
 * Binds the popup data's close and expand handlers to the two popup buttons.
 */
namespace MyBeautyFactory {
    public class LandExpansionPopupViewStrategy {
        public void SetView(LandExpansionPopupData landExpansionPopupData, LandExpansionPopupUI landExpansionPopupUI) {
            landExpansionPopupUI.SetCloseButton(landExpansionPopupData.onButtonClose);
            landExpansionPopupUI.SetExpandButton(landExpansionPopupData.onButtonExpand);
        }
    }
}
