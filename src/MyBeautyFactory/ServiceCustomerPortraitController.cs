/*
 * Item view holder for a customer portrait. On creation it activates its object and hands its data
 * to the data's own view strategy, which fills the portrait UI; on destroy it only hides the
 * object.
 */
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class ServiceCustomerPortraitController : SmartUI.IItemViewHolder<ServiceCustomerPortraitData, ServiceCustomerPortraitUI>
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

        protected virtual void SetCardData(ServiceCustomerPortraitData data)
        {
            var popupUI = GetPopupUI();
            data.viewStrategy.SetView(data, popupUI);
        }

        /// <summary>
        /// Exposes parts of the portrait UI so other code can reach the indicator object and the
        /// avatar pivot.
        /// </summary>
        public GameObject GetCosmeticsReadyIndicator()
        {
            var popupUI = GetPopupUI();
            return popupUI.GetCosmeticsReadyIndicatorObject();
        }

        public Transform GetCustomerAvatarPivot()
        {
            var popupUI = GetPopupUI();
            return popupUI.GetCustomerAvatarPivot();
        }
    }
}
