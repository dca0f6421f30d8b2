/*
 * Renders a booking panel as a treatment counter: it clears the panel, binds the click action,
 * sets icon and progress bar, shows both, and plays the tagged animation.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class CounterServiceHoverBookingPanelViewStrategy : ServiceHoverBookingPanelViewStrategy
    {
        public override void SetView(ServiceHoverBookingPanelData data, ServiceHoverBookingPanelUI panelUI)
        {
            // The exit hook is registered before SetAnimation fires the booking-ready trigger, so
            // leaving that state later turns the panel into the gift view.
            if(data.animationTag == ServiceHoverBookingPanelUI.PanelAnimationTag.bookingReady)
            {
                panelUI.SetBookingReadyAnimationExit(data);
            }

            ClearPanel(panelUI);
            panelUI.SetPanelButton(data.onClick);
            panelUI.SetTreatmentIcon(data.treatmentIconSprite);
            panelUI.SetCounterProgressbar(data.currentCount, data.requiredCount, data.isOnInit);
            panelUI.SetTreatmentIconActive(true);
            panelUI.SetCounterProgressbarActive(true);
            panelUI.SetAnimation(data.animationTag);
        }
    }
}
