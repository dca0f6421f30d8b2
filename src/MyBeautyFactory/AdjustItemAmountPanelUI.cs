/*
 * Panel with minus and plus buttons, an item icon and an amount label. SetAdjustItemAmountPanel
 * applies a whole AdjustItemAmountPanelData by wiring both buttons and then setting the icon and
 * label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class AdjustItemAmountPanelUI : MonoBehaviour
    {
        [SerializeField] ButtonUI decreaseAmountButton;
        [SerializeField] ButtonUI increaseAmountButton;
        [SerializeField] Image itemIcon;

        [SerializeField] TextMeshProUGUI amountLabel;

        public void SetAdjustItemAmountPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetAdjustItemAmountPanel(AdjustItemAmountPanelData panelData)
        {
            SetIncreaseAmountButton(panelData.IncreaseButtonAction);
            SetDecreaseAmountButton(panelData.DecreaseButtonAction);
            SetItemIcon(panelData.ItemImage);
            SetAmountLabel(panelData.ItemAmount);
        }

        public void SetIncreaseAmountButton(UnityAction onClick) => increaseAmountButton.SetButton(onClick);
        public void SetDecreaseAmountButton(UnityAction onClick) => decreaseAmountButton.SetButton(onClick);
        public void SetItemIcon(Sprite itemIconSprite) 
        {
            // A null sprite keeps the current icon rather than clearing it, and a missing icon
            // reference is skipped. The buttons and the label have no such guards.
            if (itemIconSprite == null) return;
            if (itemIcon == null) return;
            itemIcon.sprite = itemIconSprite; 
        }

        /// <summary>
        /// The amount arrives as text, so callers format the number themselves.
        /// </summary>
        public void SetAmountLabel(string amountText) => amountLabel.text = amountText;
    }
}
