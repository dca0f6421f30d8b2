/*
 * Plain data for one in-production card, including the strategy that decides how
 * InProductionController renders it.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class InProductionData
    {
        public BasicInProductionViewStrategy viewStrategy;

        public Sprite facilityIconImage;
        public Sprite itemImage;

        public bool isForFree;
        public ButtonUI2Data speedUpButtonData;

        public int timePassed, timeRequired;

        public int productsCount;
    }
}
