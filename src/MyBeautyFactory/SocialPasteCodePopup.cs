/*
 * Popup view for entering a friend code, made of a close button and a text input panel.
 * SocialPasteCodePopupStrategy sets it up from data, and the code is read back through
 * GetFriendCodePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace MyBeautyFactory
{
    public class SocialPasteCodePopup : MonoBehaviour
    {
        [SerializeField]
        private ButtonUI CloseButton;
        [SerializeField]
        private TextInputPanelUI textInputPanel;

        public void SetCloseButtonAction(UnityEngine.Events.UnityAction action)
        {
            this.CloseButton.SetOnClickAction(action);
        }

        public void SetTextInputPanel(TextInputPanelData textInputPanelData)
        {
            textInputPanel.SetupTextInputPanel(textInputPanelData);
        }

        /// <summary>
        /// Focuses the input field; the initializer triggers this one second after opening.
        /// </summary>
        public void SetSelectedText()
        {
            textInputPanel.SetSelected();
        }

        public TextInputPanelUI GetFriendCodePanel()
        {
            return textInputPanel;
        }
    }
}
