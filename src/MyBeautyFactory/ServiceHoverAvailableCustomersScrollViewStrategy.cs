/*
 * Base for hover panel strategies. ClearPanel hides the customer scroll, the info text, the gift
 * and the timer parts, so each strategy here starts from a blank panel and enables only what it
 * needs.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public abstract class ServiceHoverAvailableCustomersScrollViewStrategy
    {
        //Universal method for all strategies
        public abstract void SetView(ServiceHoverAvailableCustomersScrollData data, ServiceHoverAvailableCustomersScrollUI panel);

        protected void ClearPanel(ServiceHoverAvailableCustomersScrollUI panel)
        {
            panel.SetCustomersScrollActive(false);
            panel.SetInfoTextActive(false);
            panel.SetServiceGiftActive(false);
            panel.SetTimerInfoActive(false);
            panel.SetTimerWrapperActive(false);
            panel.SetTimerSpeedupButtonActive(false);
        }
    }
}
