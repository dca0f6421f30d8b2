/*
 * Base for booking panel looks; ClearPanel hides icon, reward object and counter bar, so each
 * SetView turns on only its own parts.
 */
using UnityEngine;

namespace MyBeautyFactory
{

    public abstract class ServiceHoverBookingPanelViewStrategy
    {
        public abstract void SetView(ServiceHoverBookingPanelData data, ServiceHoverBookingPanelUI panelUI);

        public void ClearPanel(ServiceHoverBookingPanelUI panelUI)
        {
            panelUI.SetTreatmentIconActive(false);
            panelUI.SetRewardObjectActive(false);
            panelUI.SetCounterProgressbarActive(false);
        }
    }
}
