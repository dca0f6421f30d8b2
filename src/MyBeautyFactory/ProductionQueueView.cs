/*
 * Draws a queue slot holding an item: clears the slot, then sets and shows the item image.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionQueueView : BasicProductionQueueView
    {
        public override void SetView(ProductionQueueData queueData, ProductionQueueUI queueUI)
        {
            ClearView(queueUI);

            queueUI.SetItemImage(queueData.itemImage);
                
            queueUI.SetItemImageActive(true);
        }
    }
}
