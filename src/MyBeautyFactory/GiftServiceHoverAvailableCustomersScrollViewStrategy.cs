/*
 * Configures the hover panel for a gift instead of a customer list. The scroll stays hidden, the
 * gift button gets the click action, and the width is derived from the slot count.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class GiftServiceHoverAvailableCustomersScrollViewStrategy : ServiceHoverAvailableCustomersScrollViewStrategy
    {
        public GiftServiceHoverAvailableCustomersScrollViewStrategy() : base()
        {

        }

        public override void SetView(ServiceHoverAvailableCustomersScrollData data, ServiceHoverAvailableCustomersScrollUI panel)
        {
            ClearPanel(panel);

            panel.SetCustomersScrollActive(false);
            panel.SetServiceIcon(data.serviceSprite);
            panel.SetServiceGiftButtonAction(data.onServiceGiftButtonClicked);
            panel.SetDesiredWidth(data.slotsCount);
        }
    }
}
