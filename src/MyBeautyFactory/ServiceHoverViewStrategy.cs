/*
 * Fills a ServiceHoverUI from one ServiceHoverData object by hiding the customer info panel and
 * pushing each sub-panel's data through the panel's setters.
 */
using UnityEngine;
using UnityEngine.UI;
using MireTra;
 
namespace MyBeautyFactory
{
    public class ServiceHoverViewStrategy
    {
        public void SetView(ServiceHoverData data, ServiceHoverUI panel)
        {
            panel.SetCustomerInfoPanelActive(false);
            panel.SetHeaderPanel(data.headerPanelData);
            panel.SetAvailableCustomersPanel(data.availableCustomersPanelData);
            panel.SetCurrentCustomerPanel(data.currentCustomerPanelData);
            panel.SetQueuePanelPanel(data.queuePanelData);
            panel.SetStatusMarkActive(data.isStatusMarkActive);
            panel.SetPremiumCustomerButtonPortrait(data.serviceCustomerPortraitData);
            panel.SetStatusMarkSprite(data.premiumCustomerQueueStatusMark);
            // The booking panel goes last; if bookingPanelData is null, SetBookingPanel hides the
            // panel.
            panel.SetBookingPanel(data.bookingPanelData);
        }
    }
}
