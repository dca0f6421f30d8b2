/*
 * Holds the input for ClientServicePanelSlotController.SetSlot. A slot stays empty, with no icon
 * or counter, unless isEmpty is cleared.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ClientServicePanelSlotData
    {
        public bool isEmpty = true;

        public int currentItemsCount;
        public Sprite itemSprite;
        public UnityAction onPointerDown;
        public UnityAction onPointerUp;
        public int requiredItemsCount;
        public ToolTipData toolTipData;
    }
}
