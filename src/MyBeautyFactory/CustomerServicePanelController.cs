/*
 * Binds a CustomerServicePanelData item to its CustomerServicePanelUI. When the view is created,
 * it shows its game object and hands the data and UI to the data's own view strategy, which
 * decides the layout. When the view is destroyed, it only hides the object. It also exposes the
 * UI's progress bar and speed-up button so other code can drive them after binding.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace MyBeautyFactory
{
    public class CustomerServicePanelController : IItemViewHolder<CustomerServicePanelData, CustomerServicePanelUI>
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

        /// <summary>
        /// Every method here fetches the UI through GetPopupUI, and on null it logs an error and
        /// bails out instead of throwing.
        /// </summary>
        protected virtual void SetCardData(CustomerServicePanelData customerServicePanelData)
        {
            CustomerServicePanelUI customerServicePanelUI = GetPopupUI();
            if (customerServicePanelUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }
            customerServicePanelData.viewStrategy.SetView(customerServicePanelData, customerServicePanelUI);
        }

        /// <summary>
        /// Returns null after logging when no UI is available, so callers must check the result.
        /// </summary>
        public ProgressBarUI GetProgressBar()
        {
            CustomerServicePanelUI customerServicePanelUI = GetPopupUI();
            if (customerServicePanelUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }
            return customerServicePanelUI.GetProgressBar();
        }
        public ButtonUI GetSpeedupButton()
        {
            CustomerServicePanelUI customerServicePanelUI = GetPopupUI();
            if (customerServicePanelUI == null)
            {
                Debug.LogError("ui is null");
                return null;
            }
            return customerServicePanelUI.GetSpeedupButton();
        }

    }
}
