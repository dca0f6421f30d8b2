/*
 * Widget wrapper for one tool slot. It holds the icon, the checkmark, the buy button and a
 * rich-text count whose current value switches to the not-enough colour when it is below the
 * requirement.
 */
using I2.Loc;
using TMPro;

namespace MyBeautyFactory {
    using ScriptableObjectArchitecture;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    public class UpgradeToolPanelUI : MonoBehaviour {
        [SerializeField]
        private ButtonUI buyToolsButton;

        [SerializeField]
        private GameObject checkmarkIcon;

        [SerializeField]
        private ColourReference defaultColour;

        [SerializeField]
        private Image toolIcon;

        [SerializeField]
        private TextMeshProUGUI toolsAmount;
        
        [SerializeField]
        private Image toolsAmountBg;

        [Header("amount font color")]
        [SerializeField]
        private ColourReference notEnoughResourcesColour;

        public void SetUpgradeToolActive(bool setActive) {
            gameObject.SetActive(setActive);
        }

        public void SetCheckmarkIconActive(bool setActive) {
            checkmarkIcon.SetActive(setActive);
        }

        public void SetBuyToolsButtonActive(bool setActive) {
            buyToolsButton.SetButtonActive(setActive);
        }

        public void SetToolIcon(Sprite toolSprite) {
            toolIcon.sprite = toolSprite;
        }

        public void SetBuyToolButton(UnityAction onClick, int price) {
            buyToolsButton.SetButton(onClick, price.ToString());
        }

        public void SetToolsAmount(int currentAmount, int requiredAmount) {
            // With no text field assigned, the call does nothing.
            if (toolsAmount != null) {
                // Uses TextMeshPro rich text. ToHtmlStringRGBA returns hex digits without '#', so
                // the template supplies it.
                var em = "<color=#{0}>{1}</color><color=#{2}>/{3}</color>";
                // Only the current count changes colour. Example: 1 of 3 shows 1 in the not-enough
                // colour and /3 in the default colour, while 3 of 3 shows both in the default
                // colour.
                var cu_cl = ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount ? notEnoughResourcesColour.Value : defaultColour.Value);
                var re_cl = ColorUtility.ToHtmlStringRGBA(defaultColour.Value);
                toolsAmount.text = string.Format(em, cu_cl, currentAmount, re_cl, requiredAmount);
            }
        }
    }
}
