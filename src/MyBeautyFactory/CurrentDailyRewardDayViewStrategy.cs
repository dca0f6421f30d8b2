/*
 * Renders the day being claimed now. After ClearPanel it shows the glow, checkmark and reward
 * together and passes false to SetBg. It subscribes the reveal animation before it enables the
 * animator.
 */
namespace MyBeautyFactory
{
    public class CurrentDailyRewardDayViewStrategy : DailyRewardDayViewStrategy
    {
        public override void SetView(DailyRewardDayData data, DailyRewardDayUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetGlowActive(true);
            panelUI.SetCheckmarkActive(true);
            panelUI.SetRewardActive(true);
            panelUI.SetBg(false);
            panelUI.SubscribeRevealAnimation();
            panelUI.SetAnimatorEnabled(true);
        }
    }
}
