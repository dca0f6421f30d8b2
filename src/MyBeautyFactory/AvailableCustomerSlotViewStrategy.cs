/*
 * Strategies that decide how a customer slot looks. Each strategy starts from ClearPanel, which
 * hides the portrait and the selection indicator. The invisible strategy then detaches every
 * pointer and drag callback. The visible strategy wires the slot's callbacks, portrait, bounce and
 * handlers, and then shows the portrait.
 */
using IsoEngine;
using UnityEngine;

namespace MyBeautyFactory
{
    public abstract class AvailableCustomerSlotViewStrategy
    {
        public abstract void SetView(AvailableCustomerSlotData data, AvailableCustomerSlotUI panel);

        /// <summary>
        /// Gives both strategies the same hidden starting point, so whatever a previous SetView
        /// left visible is switched off.
        /// </summary>
        protected void ClearPanel(AvailableCustomerSlotUI panel)
        {
            panel.SetCustomerPortraitActive(false);
            panel.SetSelectionIndicatorActive(false);
        }
    }

    public class InvisibleAvailableCustomerSlotViewStrategy : AvailableCustomerSlotViewStrategy
    {
        public override void SetView(AvailableCustomerSlotData data, AvailableCustomerSlotUI panel)
        {
            ClearPanel(panel);
            // Passing null to all three setters stops an empty slot from reacting to touches.
            panel.SetBeginDragAction(null);
            panel.SetDragAction(null);
            panel.SetPointerDownAction(null);
        }
    }

    public class VisibleAvailableCustomerSlotViewStrategy : AvailableCustomerSlotViewStrategy
    {
        public override void SetView(AvailableCustomerSlotData data, AvailableCustomerSlotUI panel)
        {
            ClearPanel(panel);
            // Callbacks are set before the portrait is shown. The portrait is shown only at the
            // end, after its data, bounce and handlers are in place.
            panel.SetBeginDragAction(data.onBeginDrag);
            panel.SetDragAction(data.onDrag);
            panel.SetPointerDownAction(data.onPointerDown);
            panel.SetCustomerPortrait(data.customerPortraitData);
            panel.SetBounce(data.shouldBounce, data.loop);
            panel.AddOnDragHandlers(data.dragHandlers);
            panel.AddOnBeginDragHandlers(data.beginDragHandlers);
            panel.AddOnEndDragHandlers(data.endDragHandlers);
            panel.SetCustomerPortraitActive(true);
            // The indicator follows the data's flag, because ClearPanel has just turned it off.
            panel.SetSelectionIndicatorActive(data.isSelectionIndicatorActive);
        }
    }
}
