/*
 * Displays one storage cell. It holds an icon, an amount text coloured with rich-text tags, an
 * optional checkmark and a button. Press and release handlers are forwarded to a TouchHandler on
 * the same object. The amount text holds whatever the last counter setter wrote.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;
using UnityEngine.Events;
using TMPro;
using MyBeautyFactory;

namespace MireTra
{
    public class StorageItemUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI storageItemButton;
        [SerializeField] private Image itemIcon;
        [SerializeField] private TextMeshProUGUI itemAmount;
        
        [SerializeField] private ColourReference notEnoughResourcesColour;
        [SerializeField] private ColourReference defaultColour;
        
        [SerializeField] private GameObject checkMark;
        
        private bool isCommon;

        public void SetstorageItemActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }
        
        public void SetItemIconActive(bool SetActive)
        {
            itemIcon.gameObject.SetActive(SetActive);
        }
        
        public void SetItemAmountActive(bool SetActive)
        {
            itemAmount.gameObject.SetActive(SetActive);
        }

        public void SetItemIcon(Sprite itemImage)
        {
            itemIcon.sprite = itemImage;
        }

        public void SetItemAmount(int itemAmount, bool isCommon)
        {
            // isCommon false paints the amount in the not-enough colour; the colour is inserted as
            // an RRGGBBAA hex string.
            string color = ColorUtility.ToHtmlStringRGBA(isCommon ? defaultColour.Value : notEnoughResourcesColour.Value);
            this.itemAmount.text = $"<color=#{color}>{itemAmount}</color>";
        }

        public void SetItemsRequiredCounter(int currentAmount, int requiredAmount)
        {
            // Only the current amount takes the not-enough colour. For current 3 and required 5,
            // "3" is coloured as not enough and "/5" as default; at 5 of 5 both are default.
            string color = ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount ? notEnoughResourcesColour.Value : defaultColour.Value);
            itemAmount.text =
                $"<color=#{color}>{currentAmount}</color><color=#{ColorUtility.ToHtmlStringRGBA(defaultColour.Value)}>/{requiredAmount}</color>";
        }
        
        public void SetItemsRequiredCounterCoins(int currentAmount, int requiredAmount)
        {
            // Uses the same markup and colour rule as SetItemsRequiredCounter.
            string colorC = ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount ? notEnoughResourcesColour.Value : defaultColour.Value);
            itemAmount.text =
                $"<color=#{colorC}>{currentAmount}</color><color=#{ColorUtility.ToHtmlStringRGBA(defaultColour.Value)}>/{requiredAmount}</color>";
        }

        public void SetCheckmarkActive(bool value)
        {
            // Cells without a checkmark object skip this.
            if(checkMark != null)
            {
                checkMark.SetActive(value);
            }
        }

        public void SetStorageItemButton(UnityAction onClick)
        {
            storageItemButton.SetButton(onClick, null, null, null);
        }

        public void SetOnPointDownHandler(UnityAction action)
        {
            // Without a TouchHandler on this object the handler is dropped, and the cell gets no
            // press or release reaction.
            if (gameObject != null && gameObject.GetComponent<TouchHandler>())
            {
                gameObject.GetComponent<TouchHandler>().SetOnPointerDownHandler(action);
            }
        }

        public void SetOnPointerUpHandler(UnityAction action)
        {
            if (gameObject != null && gameObject.GetComponent<TouchHandler>())
            {
                gameObject.GetComponent<TouchHandler>().SetOnPointerUpHandler(action);
            }
        }
    }
}
