/*
 * Inputs for one requirement slot: icon, current and required amounts, tooltip data and touch
 * callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionRequiredData
    {
        public Sprite itemImage;
        public int currentAmount;
        public int requiredAmount;
        public ToolTipData toolTipData;
        
        public UnityAction OnPointerDown;
        public UnityAction OnPointerUp;
    }
}
