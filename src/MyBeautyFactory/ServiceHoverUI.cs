/*
 * A MonoBehaviour that holds inspector-assigned references to the service hover sub-panels and
 * forwards data to them. Each Set…Panel method passes its data object to that controller's
 * Initialize. The Set…Active methods only toggle visibility. The Get… methods hand out the
 * controllers so callers can act on them directly. ServiceHoverViewStrategy drives the setters in
 * one pass. Null input is handled differently per setter: a null booking panel hides that panel,
 * while a null portrait or sprite leaves the current one in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ServiceHoverUI : MonoBehaviour
    {
        [SerializeField]
        ServiceHoverHeaderController headerPanel;
        [SerializeField]
        ServiceHoverAvailableCustomersScrollController availableCustomersPanel;
        [SerializeField]
        ServiceHoverCurrentCustomerPanelController currentCustomerPanel;
        [SerializeField]
        ServiceHoverQueuePanelController queuePanel;
        [SerializeField]
        ServiceHoverCustomerInfoPanelController customerInfoPanel;
        [SerializeField]
        ServiceHoverBookingPanelController bookingPanel;
            
        [SerializeField]
        public ButtonUI backToSuiteButton;

        [SerializeField]
        ServiceCustomerPortraitController premiumCustomerButtonPortrait;
        [SerializeField]
        Image premiumCustomerStatusMark;
        [SerializeField]
        GameObject backButtonText;
        [SerializeField]
        RectTransform queueTarget;
        
        private Camera tmpCam;

        [SerializeField]
        OnBeginDragTrigger beginDragHandler;

        /// <summary>
        /// Any tooltip shown through the shared ToolTipController instance is hidden whenever this
        /// panel is disabled, so a tooltip does not outlive the panel it was opened from.
        /// </summary>
        void OnDisable()
        {
            ToolTipController.Instance.HideToolTip();
        }

        public void SetBookingPanelActive(bool setActive)
        {
            bookingPanel.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Null data hides the booking panel and skips Initialize. Non-null data initializes it but
        /// does not activate it; visibility comes from SetBookingPanelActive or the panel's
        /// existing state.
        /// </summary>
        public void SetBookingPanel(ServiceHoverBookingPanelData data)
        {
            if (data == null)
            {
                bookingPanel.gameObject.SetActive(false);
                return;
            }
            bookingPanel.Initialize(data);
        }
        
        public ServiceHoverBookingPanelController GetBookingPanel()
        {
            return bookingPanel;
        }

        public void SetCustomerInfoPanelActive(bool setActive)
        {
            customerInfoPanel.gameObject.SetActive(setActive);
        }
        
        public void SetBackToSuiteButtonActive(bool setActive)
        {
            backToSuiteButton.SetButtonActive(setActive);
        }

        public void SetStatusMarkActive(bool setActive)
        {
            premiumCustomerStatusMark.gameObject.SetActive(setActive);
        }

        public void SetBackButtonTextActive(bool setActive)
        {
            backButtonText.gameObject.SetActive(setActive);
        }

        public void SetHeaderPanel(ServiceHoverHeaderData data)
        {
            headerPanel.Initialize(data);
        }

        public void SetAvailableCustomersPanel(ServiceHoverAvailableCustomersScrollData data)
        {
            availableCustomersPanel.Initialize(data);
        }
        
        public void SetCurrentCustomerPanel(ServiceHoverCurrentCustomerPanelData data)
        {
            currentCustomerPanel.Initialize(data);
        }
        
        public void SetQueuePanelPanel(ServiceHoverQueuePanelData data)
        {
            queuePanel.Initialize(data);
        }

        public void SetBackToSuiteButtonAction(UnityAction action)
        {
            // Only the click action is passed; the other three callback slots are left null and
            // the two flags are passed through unchanged.
            backToSuiteButton.SetButton(action, null, null, null, true, false);
        }

        /// <summary>
        /// With null data, Initialize is skipped and the portrait keeps whatever it showed before.
        /// </summary>
        public void SetPremiumCustomerButtonPortrait(ServiceCustomerPortraitData data)
        {
            if (data != null)
            {
                premiumCustomerButtonPortrait.Initialize(data);
            }
        }

        /// <summary>
        /// A null sprite leaves the previous status mark sprite in place instead of clearing it.
        /// </summary>
        public void SetStatusMarkSprite(Sprite sprite)
        {
            if (sprite != null)
            {
                premiumCustomerStatusMark.sprite = sprite;
            }
        }

        public RectTransform GetQueueTarget()
        {
            return queueTarget;
        }
                
        /// <summary>
        /// These getters expose the sub-panel controllers so callers can work with them beyond the
        /// Initialize-based setters.
        /// </summary>
        public ServiceHoverCurrentCustomerPanelController GetCustomerPanelController()
        {
            return currentCustomerPanel;
        }

        public ServiceHoverAvailableCustomersScrollController GetAvailableCustomerPanelController()
        {
            return availableCustomersPanel;
        }

        public ServiceHoverQueuePanelController GetServiceHoverQueuePanelController()
        {
            return queuePanel;
        }

        public ServiceHoverCustomerInfoPanelController GetCustomerInfoPanel()
        {
            return customerInfoPanel;
        }

        public ButtonUI GetBackToSuiteButton()
        {
            return backToSuiteButton;
        }
        public OnBeginDragTrigger GetBegindragHandler()
        {
            return beginDragHandler;
        }
    }
}
