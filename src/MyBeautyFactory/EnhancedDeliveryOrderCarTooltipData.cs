/*
 * Text and sprite shown in the delivery car tooltip; EnhancedDeliveryInitializer.Open fills them
 * from the last ordered item.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class EnhancedDeliveryOrderCarTooltipData
    {
        public string orderTierType;
        public string orderName;
        public Sprite orderImage;
        public string orderBonus;
    }
}
