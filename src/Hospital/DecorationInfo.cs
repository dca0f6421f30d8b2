/*
 * Shop data for a decoration, adding placement flags and a derived gold bonus per owned item.
 */
using UnityEngine;

namespace Hospital
{
    public class DecorationInfo : ShopRoomInfo
    {
        public DecorationInteractionType interactionType;
        public bool isRandomizeColor;
        public bool isSpot;
        public bool isAvailableFromAnyDirection = true;

        public int goldIncreasePerOwnedItem
        {
            get
            {
                if (costInDiamonds != 0)
                {
                    return 0;
                }
                // Diamond-priced items give 0. Otherwise it is 10% of Cost rounded up and clamped
                // to 10–150: Cost 250 gives 25, 40 gives 10, 2000 gives 150.
                var value = Mathf.CeilToInt(0.1f * Cost);
                value = Mathf.Clamp(value, 10, 150);
                return value;
            }

            // Assignments are discarded.
            private set { }
        }

        [HideInInspector]
        public bool isDecoration = true;
    }
}
