/*
 * Renders a day whose reward is available. After ClearPanel it turns on the glow and the reward,
 * passes false to SetBg and enables the animator.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class AvailableDailyRewardDayViewStrategy : DailyRewardDayViewStrategy
    {
        public override void SetView(DailyRewardDayData data, DailyRewardDayUI panelUI)
        {
            ClearPanel(panelUI);

            panelUI.SetGlowActive(true);
            panelUI.SetRewardActive(true);
            panelUI.SetBg(false);
            panelUI.SetAnimatorEnabled(true);
        } 
    }
}
