/*
 * Renders a requirement slot: its icon, coloured amount text and touch callbacks. The amount is
 * built as TextMeshPro rich text. The current count is tinted by whether it meets the requirement,
 * and the slash and required count always use the default colour.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionRequiredUI : MonoBehaviour
    {
        [SerializeField] private Image itemImage;
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private ScriptableObjectArchitecture.ColourReference defaultColour;
        [SerializeField] private ScriptableObjectArchitecture.ColourReference notEnoughResourcesColour;
        [SerializeField] private TouchHandler touchHandler;
        
        public void SetItemImage(Sprite itemImage)
        {
            if (this.itemImage != null)
            {
                this.itemImage.sprite = itemImage;
            }
        }
       
        public void SetAmountText(int currentAmount, int requiredAmount)
        {
            // Only a strictly smaller count picks the warning colour, so equal counts such as 5 of
            // 5 use the default.
            string hexa = ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount ? notEnoughResourcesColour.Value : defaultColour.Value);
            
            StringBuilder required = new StringBuilder();
            
            required.Append("<color=#");
            required.Append(hexa);
            required.Append(">");
            required.Append(currentAmount);
            required.Append("</color><color=#");
            hexa = ColorUtility.ToHtmlStringRGBA(defaultColour.Value);
            required.Append(hexa);
            required.Append(">/");
            required.Append(requiredAmount);
            // For 3 of 5, the text is 3 in the warning colour followed by /5 in the default
            // colour. Each colour is an eight-digit RGBA hex string.
            required.Append("</color>");

            // The text is built even when no label is assigned; only the assignment is skipped.
            if (amountText != null)
            {
                amountText.text = required.ToString();
            }
        }

        public void SetOnPointerUpHandler(UnityAction action)
        {
            // Requires touchHandler to be assigned, as there is no guard here.
            touchHandler.SetOnPointerUpHandler(action);
        }

        public void SetOnPointerDownHandler(UnityAction action)
        {
            touchHandler.SetOnPointerDownHandler(action);
        }

        public void SetObjectActive(bool active)
        {
            this.gameObject.SetActive(active);
        }
    }
}
