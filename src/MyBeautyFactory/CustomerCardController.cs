/*
 * Shows a customer card by activating its GameObject and handing rendering to the view strategy
 * carried in its data, and hides it by deactivating. The getters let callers reach the card's
 * controls through the UI from GetPopupUI.
 */
using Facebook.Unity;
using SmartUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class CustomerCardController : IItemViewHolder<CustomerCardData, CustomerCardUI>
    {
        /// <summary>
        /// Activation comes before binding, so the view is live when it is filled.
        /// </summary>
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        /// <summary>
        /// Only deactivates the GameObject; it is not destroyed.
        /// </summary>
        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The strategy comes from the holder's own data field, while the argument is what gets
        /// rendered; from OnViewCreate both are the same object.
        /// </summary>
        protected virtual void SetCardData(CustomerCardData data)
        {
            CustomerCardUI ui = GetPopupUI();
            this.data.viewStrategy.SetView(data, ui);
        }


        public ButtonUI2 GetActionButton()
        {
            CustomerCardUI ui = GetPopupUI();
            return ui.GetActionButton();
        }

        public ServiceRequiredMedicinesManager GetRequiredMedicinesList()
        {
            CustomerCardUI ui = GetPopupUI();
            return ui.GetRequiredMedicinesList();
        }

        public ToggleGroup GetServiceBookmarksToggleGroup()
        {
            CustomerCardUI ui = GetPopupUI();
            return ui.GetServiceBookmarksToggleGroup();
        }

        public ServicesBookmarkListManager GetBookmarksManager()
        {
            CustomerCardUI ui = GetPopupUI();
            return ui.GetBookmarksManager();
        }

        public ServiceInfoPanelController GetServiceInfoPanel()
        {
            CustomerCardUI ui = GetPopupUI();
            return ui.GetServiceInfoPanel();
        }
    }
}
