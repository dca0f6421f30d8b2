/*
 * Binds booking panel data to its UI item. OnViewCreate activates the object and renders through
 * the strategy held in the data, so assigning a different strategy changes the panel's look.
 * SetCounter later updates only the progress bar.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ServiceHoverBookingPanelController : SmartUI.IItemViewHolder<ServiceHoverBookingPanelData, ServiceHoverBookingPanelUI>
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

        protected virtual void SetCardData(ServiceHoverBookingPanelData data)
        {
            if (gameObject == null)
            {
                return;
            }

            ServiceHoverBookingPanelUI popupUI = GetPopupUI();

            data.viewStrategy.SetView(data, popupUI);
        }

        /// <summary>
        /// No onInit is passed, so the bar gets the default false, unlike the first render, where
        /// isOnInit starts true.
        /// </summary>
        public void SetCounter(int currentCount, int requiredCount)
        {
            ServiceHoverBookingPanelUI popupUI = GetPopupUI();
            popupUI.SetCounterProgressbar(currentCount, requiredCount);
        }
    }

    public class ServiceHoverBookingPanelData
    {
        /// <summary>
        /// Must be set before the view is created, because SetCardData calls it without a null
        /// check.
        /// </summary>
        public ServiceHoverBookingPanelViewStrategy viewStrategy = null;
        public UnityEngine.Events.UnityAction onClick = null;
        public Sprite treatmentIconSprite = null;
        public int currentCount = 0;
        public int requiredCount = 0;
        public ServiceHoverBookingPanelUI.PanelAnimationTag animationTag = ServiceHoverBookingPanelUI.PanelAnimationTag.none;
        public bool isOnInit = true;
    }
}
