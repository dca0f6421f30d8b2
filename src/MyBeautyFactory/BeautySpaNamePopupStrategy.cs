/*
 * Copies the popup data's close-button callback and text-input settings onto a BeautySpaNamePopup.
 */
namespace MyBeautyFactory
{
    public class BeautySpaNamePopupStrategy
    {
        public void SetView(BeautySpaNamePopupData data, BeautySpaNamePopup popup)
        {
            popup.SetCloseButtonAction(data.onExitButtonPress);
            popup.SetTextInputPanel(data.textInputPanelData);
        }
    }
}
