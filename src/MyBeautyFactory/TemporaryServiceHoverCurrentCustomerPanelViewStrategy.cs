/*
 * Shows a slot whose customer is on a timer. After ClearPanel it plays the tagged slot animation
 * with the timer shown and fills the bar from timePassed and timeRequired as an initial set. It
 * then picks the free or diamond variant and shows portrait and bar.
 */
namespace MyBeautyFactory
{
    public class TemporaryServiceHoverCurrentCustomerPanelViewStrategy : ServiceHoverCurrentCustomerPanelViewStrategy
    {
        public override void SetView(ServiceHoverCurrentCustomerPanelData data, ServiceHoverCurrentCustomerPanelUI panel)
        {
            ClearPanel(panel);
            panel.SetAnimation(data.animationTag, ServiceHoverCurrentCustomerPanelUI.TimerAnimationTag.showTimer);
            panel.SetProgressBar(data.timePassed, data.timeRequired, true);
            panel.SetFreeButton(data.isFree);
            panel.SetCustomerPortrait(data.customerPortraitData);
            panel.SetCustomerPortraitActive(true);
            panel.SetProgressBarActive(true);
        }
    }
}
