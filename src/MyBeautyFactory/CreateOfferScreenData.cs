/*
 * Holds the state and callbacks the create-offer screen is drawn from: an item amount against a
 * maximum, the on/off state and change callbacks of two storage toggles, back and put-on-sale
 * callbacks, and flags for the storage kind and section.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class CreateOfferScreenData
    {
        public int currentItemAmount;
        public bool isStorage0ToggleOn;
        public bool isStorage1ToggleOn;
        public int maxItemAmount;
        public UnityAction onButtonBack;
        public UnityAction onPutOnSaleButton;
        public UnityAction<bool> onStorage0Toggle;
        public UnityAction<bool> onStorage1Toggle;
        public Sprite storageIconSprite;
        public bool isPlantStorage;
        public bool isEnhancedResourcesSection;
    }
}
