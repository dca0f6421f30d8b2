/*
 * Base for queue-slot views. Subclasses implement SetView and call ClearView first to hide the
 * empty text, facility icon and item image.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public abstract class BasicProductionQueueView
    {
        public abstract void SetView(ProductionQueueData queueData, ProductionQueueUI queueUI);

        public void ClearView(ProductionQueueUI queueUI)
        {
            queueUI.SetEmptyTextActive(false);
            queueUI.SetServiceFacilityIconActive(false);
            queueUI.SetItemImageActive(false);
        }
    }
}
