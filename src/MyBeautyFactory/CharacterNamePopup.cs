/*
 * A thin view for the character-name popup. It passes a close action to its button and setup data
 * to its text input panel. It exposes that panel so callers can read the entered text and give the
 * input focus.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class CharacterNamePopupData
    {
        public UnityEngine.Events.UnityAction onExitButtonPress;
        /// <summary>
        /// Holds the confirm callbacks and the length validator that the panel uses.
        /// </summary>
        public TextInputPanelData textInputPanelData;
    }

    public class CharacterNamePopup : MonoBehaviour
    {
        [SerializeField] private ButtonUI CloseButton;
        [SerializeField] private TextInputPanelUI textInputPanel;

        public void SetCloseButtonAction(UnityEngine.Events.UnityAction action)
        {
            CloseButton.SetOnClickAction(action, false);
        }

        public void SetTextInputPanel(TextInputPanelData textInputPanelData)
        {
            textInputPanel.SetupTextInputPanel(textInputPanelData);
        }

        public TextInputPanelUI GetCharacterNamePanel()
        {
            return textInputPanel;
        }

        public void SetSelectedText()
        {
            textInputPanel.SetSelected();
        }
    }
}
