/*
 * Copies one offer's four callbacks, sprite and owned amount into an EnhancedShelfOfferUI. It
 * calls ClearScreen before writing any values.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class EnhancedShelfOfferViewStrategy
    {
        public void SetView(EnhancedShelfOfferData data, EnhancedShelfOfferUI panel)
        {
            ClearScreen(panel);
            panel.SetBeginDragAction(data.onBeginDrag);
            panel.SetDragAction(data.onDrag);
            panel.SetPointerUpAction(data.onPointerUp);
            panel.SetPointerDownAction(data.onPointerDown);
            panel.SetOfferSprite(data.sprite);
            panel.SetOfferText(data.currentAmount);
        }

        protected void ClearScreen(EnhancedShelfOfferUI panel)
        {
        }
    }
}
