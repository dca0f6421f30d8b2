/*
 * Popup for naming the spa. It wraps a text input panel and a close button, and forwards setup and
 * selection calls to the panel.
 */
using SmartUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class BeautySpaNamePopup : MonoBehaviour
    {
        [SerializeField] TextInputPanelUI textInputPanel;
        [SerializeField] ButtonUI CloseButton;

        public void SetCloseButtonAction(UnityAction action)
        {
            CloseButton.SetOnClickAction(action);
        }
        public void SetTextInputPanel(TextInputPanelData textInputPanelData)
        {
            textInputPanel.SetupTextInputPanel(textInputPanelData); 
        }

        public TextInputPanelUI GetSpaNamePanel()
        {
            return textInputPanel;
        }

        public void SetSelectedText()
        {
            textInputPanel.SetSelected();
        }

        public float GetNameCharLimit()
        {
            // Reads the character limit from a TMP_InputField on the text panel's own GameObject,
            // which must be present. The int limit is widened to float.
            return textInputPanel.GetComponent<TMP_InputField>().characterLimit;
        }
    }
}
