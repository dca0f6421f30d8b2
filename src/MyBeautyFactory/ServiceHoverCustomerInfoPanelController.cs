/*
 * Binds customer info data to its UI item and renders it through the strategy stored in the data,
 * so basic and premium customers differ only in which strategy is assigned. OnViewCreate activates
 * the object before rendering; OnViewDestroy only deactivates it.
 */
using UnityEngine;
using MireTra;

namespace MyBeautyFactory
{
    public class ServiceHoverCustomerInfoPanelController : SmartUI.IItemViewHolder<ServiceHoverCustomerInfoPanelData, ServiceHoverCustomerInfoPanelUI>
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

        protected virtual void SetCardData(ServiceHoverCustomerInfoPanelData data)
        {
            if (gameObject == null)
            {
                return;
            }

            ServiceHoverCustomerInfoPanelUI popupUI = GetPopupUI();

            // viewStrategy must be assigned before the view is created, because it is called
            // without a null check.
            data.viewStrategy.SetView(data, popupUI);
        }
    }

    public class ServiceHoverCustomerInfoPanelData
    {
        public ServiceHoverCustomerInfoPanelViewStrategy viewStrategy = null;
        public string customerNameText = string.Empty;
        public UnityEngine.Events.UnityAction onGiftClicked = null;
        public UnityEngine.Events.UnityAction onInfoButtonClicked = null;
        public int coinsReward = 0;
        public int expReward = 0;
        public int starsFullfilled = 0;
        public int totalStarsCount = 0;
        public HospitalCharacterInfo patient = null;
        public ServiceHoverRequiredMedicineData[] requiredProductsData = null;
        /// <summary>
        /// Defaults to true, so strategies read requiredProductsData unless this is cleared;
        /// premium views also read requiredEnchancementsData under the same flag.
        /// </summary>
        public bool requiredProductsVisible = true;
        public ServiceHoverRequiredMedicineData[] requiredEnchancementsData = null;
    }
}
