/*
 * Shows a queue slot as empty: after clearing it, sets the facility icon sprite and reveals the
 * empty text and the icon.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class EmptyProductionQueueView : BasicProductionQueueView
    {
        public override void SetView(ProductionQueueData queueData, ProductionQueueUI queueUI)
        {
            ClearView(queueUI);

            queueUI.SetServiceFacilityIcon(queueData.facilityIconImage);
            queueUI.SetEmptyTextActive(true);
            queueUI.SetServiceFacilityIconActive(true);
        }

    }
}
