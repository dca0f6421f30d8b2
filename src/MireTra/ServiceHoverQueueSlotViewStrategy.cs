/*
 * Base for strategies that draw a queue slot. ClearPanel hides every optional element and drops
 * the click handler, so subclasses start from a blank slot.
 */
using MyBeautyFactory;
namespace MireTra
{
    public abstract class ServiceHoverQueueSlotViewStrategy
    {
        public abstract void SetView(ServiceHoverQueueSlotData data, ServiceHoverQueueSlotUI panel);

        protected void ClearPanel(ServiceHoverQueueSlotUI panel)
        {
            panel.SetEmptyLabelActive(false);
            panel.SetCustomerPortraitActive(false);
            panel.SetFacilityIconActive(false);
            panel.SetOnPointerDown(null);
        }
    }
}
