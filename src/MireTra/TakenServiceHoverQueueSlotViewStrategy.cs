/*
 * Draws a queue slot that holds a customer. The slot is cleared, then the data's animation tag,
 * portrait and click callback are applied, and only the portrait is turned back on.
 */
using MyBeautyFactory;
namespace MireTra
{
    public class TakenServiceHoverQueueSlotViewStrategy : ServiceHoverQueueSlotViewStrategy
    {
        public override void SetView(ServiceHoverQueueSlotData data, ServiceHoverQueueSlotUI panel)
        {
            ClearPanel(panel);

            panel.SetAnimation(data.animationTag);
            panel.SetCustomerPortrait(data.customerPortraitData);
            panel.SetOnPointerDown(data.onPointerDown);

            panel.SetCustomerPortraitActive(true);
        }
    }
}
