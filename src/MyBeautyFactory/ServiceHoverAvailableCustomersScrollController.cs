/*
 * Item view holder for the service hover panel. On creation it activates itself and lets the
 * data's view strategy configure the panel. Its public methods forward width, text, timer and
 * price updates to that panel for code that changes it later. It also holds a handle to a
 * coroutine on the MovementEffects timing system, which is killed when the view or the object is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class ServiceHoverAvailableCustomersScrollController : SmartUI.IItemViewHolder<ServiceHoverAvailableCustomersScrollData, ServiceHoverAvailableCustomersScrollUI>
    {
        [SerializeField]
        private float scrollStartPosNormalized;

        IEnumerator<float> scrollCoroutine;

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            StopCenterCoroutine();
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ServiceHoverAvailableCustomersScrollData data)
        {
            var popupUI = GetPopupUI();
            data.viewStrategy.SetView(data, popupUI);
        }

        public AvailableCustomersScrollManager GetCustomersScroll()
        {
            var popupUI = GetPopupUI();
            return popupUI.GetCustomersScroll();
        }

        /// <summary>
        /// The float overload takes the width itself, and the int overload takes a slot count that
        /// the panel converts into a width; both are clamped to the panel's limits.
        /// </summary>
        public void SetDesiredWidth(float width, bool useConstant = false)
        {
            var popupUI = GetPopupUI();
            popupUI.SetDesiredWidth(width, useConstant);
        }

        public void SetDesiredWidth(int objectCount, bool useConstant = false)
        {
            var popupUI = GetPopupUI();
            popupUI.SetDesiredWidth(objectCount, useConstant);
        }

        public void SetCountText(string text)
        {
            var popupUI = GetPopupUI();
            popupUI.SetInfoText(text);
        }

        public void SetTimerText(int timeLeft)
        {
            var popupUI = GetPopupUI();
            popupUI.SetTimerText(timeLeft);
        }

        /// <summary>
        /// Unlike the other forwarders, this one handles a missing panel by returning null.
        /// </summary>
        public TMPro.TextMeshProUGUI GetTimerText()
        {
            var popupUI = GetPopupUI();
            if (popupUI != null)
            {
                return popupUI.GetTimerText();
            }
            return null;
        }

        public void SetSpeedupPriceText(int price)
        {
            var popupUI = GetPopupUI();
            popupUI.SetSpeedupPriceText(price);
        }

        public override void DestroyGameObject()
        {
            StopCenterCoroutine();
            base.DestroyGameObject();
        }

        /// <summary>
        /// The handle is cleared after the kill, so a second call does nothing.
        /// </summary>
        public void StopCenterCoroutine()
        {
            if (scrollCoroutine != null)
            {
                MovementEffects.Timing.KillCoroutine(scrollCoroutine);
                scrollCoroutine = null;
            }
        }
    }
}
