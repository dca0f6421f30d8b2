/*
 * Holds the display data for one selected-product slot: the sprite, the held and required amounts,
 * the medicine and whether the slot is checked.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class EnhancedShelfSelectedProductData
    {
        public EnhancedShelfSelectedProductViewStrategy viewStrategy;
        public Sprite selectedProductSprite;
        public int currentAmount;
        public int requiredAmount;
        public Hospital.MedicineDatabaseEntry Medicine;
        public bool isCheckMarkOn;
    }
}
