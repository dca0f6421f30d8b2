/*
 * Binds the generic scroll manager to queue slot data and ProductionQueueUI items.
 */
using UnityEngine;


namespace MyBeautyFactory
{
    public class ProductionQueueScrollPanelManager : AbstractScrollUIManager<ProductionQueueData, ProductionQueueUI>
    {
    }
}
