/*
 * Data for one queue slot, together with the view that renders it.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionQueueData
    {
        public BasicProductionQueueView view;

        public Sprite itemImage;
        public Sprite facilityIconImage;

    }
}
