/*
 * Configures the hover panel as a countdown. After clearing, it sets a fixed width, the time-left
 * text and the speedup button data, then shows the timer parts.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class TimerServiceHoverAvailableCustomersScrollViewStrategy : ServiceHoverAvailableCustomersScrollViewStrategy
    {
        public TimerServiceHoverAvailableCustomersScrollViewStrategy() : base()
        {

        }

        public override void SetView(ServiceHoverAvailableCustomersScrollData data, ServiceHoverAvailableCustomersScrollUI panel)
        {
            ClearPanel(panel);

            // The fixed 665 still passes through the min and max clamp in SetDesiredWidth.
            panel.SetDesiredWidth(665f);
            panel.SetTimerText(data.timeLeft);
            panel.SetTimerSpeedupButton(data.speedupButtonData);
            panel.SetTimerInfoActive(true);
            panel.SetTimerWrapperActive(true);
            panel.SetTimerSpeedupButtonActive(true);
        }
    }
}
