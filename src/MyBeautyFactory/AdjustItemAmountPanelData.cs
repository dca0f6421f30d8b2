/*
 * Model for AdjustItemAmountPanelUI: the amount text, the icon sprite and the increase and
 * decrease callbacks, behind plain get/set properties.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{

    public class AdjustItemAmountPanelData
    {
        /// <summary>
        /// Starts as an empty string, so the label shows nothing until it is set. The other fields
        /// start null.
        /// </summary>
        string itemAmount = string.Empty;
        Sprite itemImage;

        UnityAction decreaseButtonAction;
        UnityAction increaseButtonAction;

        public string ItemAmount { 
            get => itemAmount;
            set => itemAmount = value;
        }
        public Sprite ItemImage { 
            get => itemImage;
            set => itemImage = value; 
        }
        public UnityAction IncreaseButtonAction { 
            get => increaseButtonAction;
            set => increaseButtonAction = value; 
        }
        public UnityAction DecreaseButtonAction { 
            get => decreaseButtonAction;
            set => decreaseButtonAction = value; 
        }
    }
}
