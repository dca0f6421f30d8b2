/*
 * Holds the values AdjustOfferPanelUI.SetAdjustOfferPanel reads: an item name, an icon, and two
 * stepper data blocks, one for item amount and one for offer price.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class AdjustOfferPanelData : MonoBehaviour
    {
        private AdjustItemAmountPanelData adjustItemAmountPanelData;
        /// <summary>
        /// The same type as the amount block is reused here, so the price panel is driven exactly
        /// like the amount stepper.
        /// </summary>
        private AdjustItemAmountPanelData adjustOfferPricePanelData;
        private Sprite itemIconSprite;
        private string itemName;

        public Sprite ItemIconSprite
        {
            get { return itemIconSprite; }
            set { itemIconSprite = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public AdjustItemAmountPanelData AdjustItemAmountPanelData
        {
            get { return adjustItemAmountPanelData; }
            set { adjustItemAmountPanelData = value; }
        }

        public AdjustItemAmountPanelData AdjustOfferPricePanelData
        {
            get { return adjustOfferPricePanelData; }
            set { adjustOfferPricePanelData = value; }
        }
    }
}
