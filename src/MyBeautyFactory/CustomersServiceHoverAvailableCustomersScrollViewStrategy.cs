/*
 * Configures the hover panel to show the scrollable customer list. After clearing, it sizes the
 * panel from the slot count and turns the scroll back on. It then applies the bounce, drag
 * handler, animation tag, info text visibility and service icon.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class CustomersServiceHoverAvailableCustomersScrollViewStrategy : ServiceHoverAvailableCustomersScrollViewStrategy
    {
        public CustomersServiceHoverAvailableCustomersScrollViewStrategy() : base()
        {

        }

        public override void SetView(ServiceHoverAvailableCustomersScrollData data, ServiceHoverAvailableCustomersScrollUI panel)
        {
            ClearPanel(panel);

            panel.SetDesiredWidth(data.slotsCount);
            panel.SetBounce(data.shouldBounce);
            // Needed because ClearPanel has just hidden the scroll.
            panel.SetCustomersScrollActive(true);
            panel.SetDragUI(data.onDragStart);
            panel.SetAnimation(data.animationTag);
            panel.SetInfoTextActive(data.infoTextActive);
            panel.SetServiceIcon(data.serviceSprite);
        }
    }
}
