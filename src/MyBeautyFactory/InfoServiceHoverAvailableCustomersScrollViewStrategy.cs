/*
 * Configures the hover panel to show an info text in place of customers; the scroll stays hidden
 * from ClearPanel.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class InfoServiceHoverAvailableCustomersScrollViewStrategy : ServiceHoverAvailableCustomersScrollViewStrategy
    {
        public InfoServiceHoverAvailableCustomersScrollViewStrategy()
        {

        }

        public override void SetView(ServiceHoverAvailableCustomersScrollData data, ServiceHoverAvailableCustomersScrollUI panel)
        {
            ClearPanel(panel);

            panel.SetInfoText(data.infoText);
            // Uses the float overload, so the width comes from data.width clamped to the panel
            // limits, not from slotsCount.
            panel.SetDesiredWidth(data.width);
            panel.SetBounce(data.shouldBounce);
            panel.SetDragUI(data.onDragStart);
            panel.SetInfoTextActive(data.infoTextActive);
            panel.SetServiceIcon(data.serviceSprite);
        }
    }
}
