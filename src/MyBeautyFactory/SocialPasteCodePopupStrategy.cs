/*
 * Copies the close action and text-input settings from popup data onto the popup view.
 */
namespace MyBeautyFactory
{
    public class SocialPasteCodePopupStrategy
    {
        public void SetView(SocialPasteCodePopupData data, SocialPasteCodePopup popup)
        {
            popup.SetCloseButtonAction(data.onExitButtonPress);
            popup.SetTextInputPanel(data.textInputPanelData);
        }
    }
}
