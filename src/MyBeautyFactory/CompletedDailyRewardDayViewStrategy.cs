/*
 * Renders a claimed day. After ClearPanel it shows the checkmark, passes true to SetBg, enables
 * the animator and subscribes the claimed animation.
 */
namespace MyBeautyFactory
{
    public class CompletedDailyRewardDayViewStrategy : DailyRewardDayViewStrategy
    {
        public override void SetView(DailyRewardDayData data, DailyRewardDayUI panelUI)
        {
            ClearPanel(panelUI);

            panelUI.SetCheckmarkActive(true);
            panelUI.SetBg(true);
            panelUI.SetAnimatorEnabled(true);
            panelUI.SubscribeClaimedAnimation();
        }
    }
}
