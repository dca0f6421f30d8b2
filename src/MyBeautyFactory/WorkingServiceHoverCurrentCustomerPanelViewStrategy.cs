/*
 * Shows a slot with a customer being served. It clears the panel, plays the tagged slot animation
 * with the timer shown, and binds the portrait, speed-up button, free or diamond variant and
 * pointer-down action. It then turns on glow, bar and portrait; the speed-up button appears only
 * when isSpeedUpButtonVisible is true.
 */
namespace MyBeautyFactory
{
    public class WorkingServiceHoverCurrentCustomerPanelViewStrategy : ServiceHoverCurrentCustomerPanelViewStrategy
    {
        public override void SetView(ServiceHoverCurrentCustomerPanelData data, ServiceHoverCurrentCustomerPanelUI panel)
        {
            ClearPanel(panel);
            panel.SetAnimation(data.animationTag, ServiceHoverCurrentCustomerPanelUI.TimerAnimationTag.showTimer);
            panel.SetCustomerPortrait(data.customerPortraitData);
            panel.SetSpeedupButton(data.speedupButtonData);
            panel.SetFreeButton(data.isFree);
            panel.SetOnPointerDown(data.onPointerDown);
            panel.SetGlowActive(true);
            panel.SetProgressBarActive(true);
            panel.SetCustomerPortraitActive(true);
            panel.SetSpeedupButtonActive(data.isSpeedUpButtonVisible);
        }
    }
}
