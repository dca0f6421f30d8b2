/*
 * Renders a booking panel as a reward: it clears the panel, binds the click action, shows only the
 * reward object and plays the tagged animation.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class GiftServiceHoverBookingPanelViewStrategy : ServiceHoverBookingPanelViewStrategy
    {
        public override void SetView(ServiceHoverBookingPanelData data, ServiceHoverBookingPanelUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetPanelButton(data.onClick);
            panelUI.SetRewardObjectActive(true);
            panelUI.SetAnimation(data.animationTag);
        }
    }
}
