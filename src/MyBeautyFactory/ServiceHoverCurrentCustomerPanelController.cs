/*
 * Binds current-customer slot data to its UI item and exposes the slot's progress bar, speed-up
 * button and customer portrait to outside code. OnViewCreate activates the object and renders
 * through data.viewStrategy; OnViewDestroy only deactivates it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ServiceHoverCurrentCustomerPanelController : SmartUI.IItemViewHolder<ServiceHoverCurrentCustomerPanelData, ServiceHoverCurrentCustomerPanelUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ServiceHoverCurrentCustomerPanelData data)
        {
            ServiceHoverCurrentCustomerPanelUI popupUI = GetPopupUI();
            // data.viewStrategy must be assigned, because it is called without a null check.
            data.viewStrategy.SetView(data, popupUI);
        }

        public ProgressBarUI GetProgressBar()
        {
            ServiceHoverCurrentCustomerPanelUI popupUI = GetPopupUI();
            return popupUI.GetProgressBar();
        }

        public ButtonUI2 GetSpeedupButton()
        {
            return GetPopup().GetSpeedUpButton();
        }

        public ServiceCustomerPortraitController GetCustomerPortrait()
        {
            return GetPopup().GetCustomerPortrait();
        }
    }

    /// <summary>
    /// animationTag defaults to none. The empty strategy plays the remove animation only for
    /// removeFromQueue, and the UI sets the tag back to none once that animation's state exits.
    /// </summary>
    public class ServiceHoverCurrentCustomerPanelData
    {
        public ServiceHoverCurrentCustomerPanelViewStrategy viewStrategy = null;
        public ServiceCustomerPortraitData customerPortraitData = null;
        public ButtonUI2Data speedupButtonData = null;
        public Sprite facilityIconSprite = null;

        /// <summary>
        /// In the working view this decides whether the speed-up button is shown again after
        /// ClearPanel hid it.
        /// </summary>
        public bool isSpeedUpButtonVisible = true;
        public bool isBouncing = false;
        public bool loop = false;
        public bool isFree;

        public int timePassed;
        public int timeRequired;

        public UnityAction onPointerDown = null;

        public ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag animationTag = ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.none;
    }
}
