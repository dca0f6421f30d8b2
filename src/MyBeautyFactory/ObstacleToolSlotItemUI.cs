/*
 * Draws a tool slot: its icon and an owned/required amount label, coloured by whether enough tools
 * are owned.
 */
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ObstacleToolSlotItemUI : MonoBehaviour
    {
        [SerializeField] private Image amountBg;

        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private ColourReference defaultColour;

        [Header("amount font color")] [SerializeField]
        private ColourReference notEnoughResourcesColour;

        [SerializeField] private Image toolIcon;

        public void SetItemActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetToolIcon(Sprite iconSprite)
        {
            toolIcon.sprite = iconSprite;
        }

        public void SetAmountText(int currentAmount, int requiredAmount)
        {
            // The owned number takes the not-enough colour only while it is below the requirement:
            // 2 of 5 uses it, while 5 of 5 or 7 of 5 use the default.
            string amountColor =
                ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount
                    ? notEnoughResourcesColour.Value
                    : defaultColour.Value);
            
            // ToHtmlStringRGBA returns hex without '#', so the tag adds it; the slash and required
            // count always use the default colour.
            amountText.text =
                $"<color=#{amountColor}>{currentAmount}</color><color=#{ColorUtility.ToHtmlStringRGBA(defaultColour.Value)}>/{requiredAmount}</color>";
        }
    }
}
