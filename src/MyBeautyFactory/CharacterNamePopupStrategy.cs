/*
 * Copies the popup data onto the view: the close action goes to the button and the input setup
 * goes to the text panel.
 */
namespace MyBeautyFactory
{
    public class CharacterNamePopupStrategy
    {
        public void SetView(CharacterNamePopupData data, CharacterNamePopup popup)
        {
            popup.SetCloseButtonAction(data.onExitButtonPress);
            popup.SetTextInputPanel(data.textInputPanelData);
        }
    }
}
