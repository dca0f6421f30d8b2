/*
 * Holds everything a slot view strategy reads: the strategy that draws the slot, the portrait
 * data, the click and drag callbacks, the bounce and selection flags, and extra drag handlers that
 * the visible strategy forwards to the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace MyBeautyFactory
{
    public class AvailableCustomerSlotData
    {
        public AvailableCustomerSlotViewStrategy viewStrategy;
        public ServiceCustomerPortraitData customerPortraitData;
        public UnityAction onBeginDrag;
        public UnityAction onDrag;
        public UnityAction onPointerDown;
        public bool shouldBounce;
        public bool disabled;
        public bool loop;
        public bool isSelectionIndicatorActive;
        /// <summary>
        /// The handler lists start empty, so the panel's add loops can run for slots that never set
        /// them.
        /// </summary>
        public List<IDragHandler> dragHandlers = new List<IDragHandler>();
        public List<IBeginDragHandler> beginDragHandlers = new List<IBeginDragHandler>();
        public List<IEndDragHandler> endDragHandlers = new List<IEndDragHandler>();
    }
}
