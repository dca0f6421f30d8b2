/*
 * Applies slot data to slot UIs by index. It hides all slots, then configures slot i from data i,
 * whose active flag decides whether that slot becomes visible.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionSLotsViewStrategy
    {
        public void SetView(List<ProductionSlotData> data, List<ProductionSoltUI> slots)
        {
            // Hiding first keeps slots beyond data.Count hidden. data must not be longer than
            // slots, since both are indexed by i.
            HideSlots(slots);

            for (int i = 0; i < data.Count; i++)
            {
                slots[i].SetImage(data[i].image);
                slots[i].SetNeedAmountValue(data[i].needAmount);
                slots[i].SetImageActive(data[i].image != null);
                // The frame shows only for a slot that is selected and not grayscaled.
                slots[i].SetActiveFrame(data[i].selected && !data[i].grayscaled);

                slots[i].SetOnPointerDownAction(data[i].onPointerDown);
                slots[i].SetOnBeginDragAction(data[i].onBeginDragAction);
                slots[i].SetOnDragAction(data[i].onDragAction);

                slots[i].SetVisible(data[i].active);
                slots[i].SetScrollHandlersToPassTo(data[i].scroll);

                // Grayscaled slots get the grayscale material; the others have their material
                // reset to null.
                if (data[i].grayscaled)
                {
                    slots[i].SetGrayscaledImage();
                }
                else
                {
                    slots[i].SetNormalImage();
                }
            }
        }

        private void HideSlots(List<ProductionSoltUI> slots)
        {
            for(int i = 0; i < slots.Count; i++)
            {
                slots[i].SetVisible(false);
            }
        }
    }
}
