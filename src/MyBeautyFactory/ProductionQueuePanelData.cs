/*
 * Holds the in-production card, the queued items, the expand button data and the visibility flags
 * that the queue panel applies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionQueuePanelData
    {
        public ProductionExpandData expand;
        public bool expandActive;
        public bool isNextInQueueLabelActive;
        public InProductionData inProduction;
        public List<ProductionQueueData> inQueue;
    }
}
