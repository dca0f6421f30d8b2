/*
 * Base for current-customer slot looks; ClearPanel hides every widget and clears the pointer-down
 * action, so each SetView enables only what its state needs and no earlier handler stays bound.
 */
namespace MyBeautyFactory
{
    public abstract class ServiceHoverCurrentCustomerPanelViewStrategy
    {
        public abstract void SetView(ServiceHoverCurrentCustomerPanelData data, ServiceHoverCurrentCustomerPanelUI panel);

        protected void ClearPanel(ServiceHoverCurrentCustomerPanelUI panel)
        {
            panel.SetGlowActive(false);
            panel.SetEmptyLabelActive(false);
            panel.SetProgressBarActive(false);
            panel.SetCustomerPortraitActive(false);
            panel.SetSpeedupButtonActive(false);
            panel.SetFacilityIconActive(false);
            panel.SetOnPointerDown(null);
        }
    }
}
