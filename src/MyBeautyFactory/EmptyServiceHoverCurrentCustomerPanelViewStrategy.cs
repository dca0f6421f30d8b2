namespace MyBeautyFactory
{
    /// <summary>
    /// Shows an empty slot, or first plays the remove-from-queue animation and redraws once it
    /// ends.
    /// </summary>
    public class EmptyServiceHoverCurrentCustomerPanelViewStrategy : ServiceHoverCurrentCustomerPanelViewStrategy
    {
        public override void SetView(ServiceHoverCurrentCustomerPanelData data, ServiceHoverCurrentCustomerPanelUI panel)
        {
            if (data.animationTag == ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.removeFromQueue)
            {
                panel.SetAnimation(data.animationTag, ServiceHoverCurrentCustomerPanelUI.TimerAnimationTag.hideTimer);
                // The exit callback resets animationTag to none, so the redraw takes the else
                // branch and shows the empty slot.
                panel.SetDataOnRemoveFromQueueAnimationExit(data);
            }
            else
            {
                //only scale is changed by shaking the queue slot and the customer avatar pivot is inside so it should be set to default (slot prefab value)
                panel.SetAnimation(ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.reset, ServiceHoverCurrentCustomerPanelUI.TimerAnimationTag.reset);
                // ClearPanel also clears the pointer-down action, so an empty slot does not react
                // to presses.
                ClearPanel(panel);
                panel.SetFacilityIcon(data.facilityIconSprite);
                panel.ResetAvatarPivotScale();
                panel.SetEmptyLabelActive(true);
                panel.SetFacilityIconActive(true);
            }
        }
    }

}
