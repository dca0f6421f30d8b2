/*
 * Per-slot settings read by ProductionSLotsViewStrategy: sprite, needed amount, visibility,
 * selection and grayscale flags, input callbacks, and the ScrollRect to pass drags to.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionSlotData
    {
        public Sprite image;
        public int needAmount;
        public bool active;
        public bool selected;
        public bool grayscaled;
        public UnityAction onPointerDown;
        public UnityAction onBeginDragAction;
        public UnityAction onDragAction;

        public ScrollRect scroll;
    }
}
