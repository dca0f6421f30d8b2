/*
 * Holds only the strategy that decides how a day is drawn.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class DailyRewardDayData
    {
        public DailyRewardDayViewStrategy viewStrategy;
    }
}
