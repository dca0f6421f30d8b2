/*
 * Holds the settings one hover panel is drawn from: the strategy that renders it, data for each
 * sub-panel, flags for optional buttons and marks, and the callbacks those buttons run.
 */
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class ServiceHoverData
    {
        /// <summary>
        /// The controller's SetCardData passes this whole object to this strategy's SetView.
        /// </summary>
        public ServiceHoverViewStrategy viewStrategy;

        public ServiceHoverHeaderData headerPanelData;
        public ServiceHoverAvailableCustomersScrollData availableCustomersPanelData;
        public ServiceHoverCurrentCustomerPanelData currentCustomerPanelData;
        public ServiceHoverQueuePanelData queuePanelData;
        public ServiceHoverBookingPanelData bookingPanelData;

        public bool isBackToTreatmentButtonActive;
        public UnityAction onBackToTreatmentButtonClicked;

        public bool isBackButtonTextActive;

        public bool isStatusMarkActive;
        public ServiceCustomerPortraitData serviceCustomerPortraitData;
        public Sprite premiumCustomerQueueStatusMark;

        public UnityAction onCloseButtonClicked;

        public Vector3 worldHoverPosition = Vector3.zero;
    }
}
