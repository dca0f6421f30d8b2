/*
 * Fills the queue panel from its data. It sets the in-production card, clears and refills the
 * queue list, then applies the label, grid size and expand button.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionQueuePanelViewStrategy
    {
        public void SetView(ProductionQueuePanelData data, ProductionQueuePanelUI queueUI)
        {
            queueUI.SetInProduction(data.inProduction);
            queueUI.GetQueueScroll().ClearScroll();

            foreach (ProductionQueueData productionQueue in data.inQueue)
            {
                queueUI.GetQueueScroll().AddView(productionQueue);
            }

            queueUI.SetNextInQueueLabelActive(data.isNextInQueueLabelActive);

            queueUI.SetGridConstraintCount(data.inQueue.Count);

            // SetExpand also makes the expand object the last sibling, and it runs after the list
            // has been filled.
            queueUI.SetExpand(data.expand);

            queueUI.ShowExpand(data.expandActive);
        }
    }
}
