/*
 * Shows one tool slot by choosing a view strategy from the data's runtime type. Enough-data and
 * not-enough-data each map to their own strategy. The lookup uses the exact type, so any other
 * type, subclasses included, only logs an error and leaves the slot unchanged.
 */
using System;
using System.Collections.Generic;
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory {
    public class UpgradeToolPanelController : IItemViewHolder<IUpgradeToolPanelData, UpgradeToolPanelUI> {
        private IDictionary<Type, UpgradeToolPanelViewStrategy> strategies =
            new Dictionary<Type, UpgradeToolPanelViewStrategy> {
                {typeof(EnoughUpgradeToolPanelData), new EnoughUpgradeToolPanelViewStrategy()},
                {typeof(NotEnoughUpgradeToolPanelData), new NotEnoughUpgradeToolPanelViewStrategy()}
            };

        /// <summary>
        /// Called when the view is created; it activates the slot before filling it from the held
        /// data.
        /// </summary>
        public override void OnViewCreate() {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy() {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(IUpgradeToolPanelData upgradeToolData) {
            // Unity's overloaded null check also catches a destroyed object.
            if (gameObject == null) {
                Debug.LogError("controller is null");
                return;
            }
            UpgradeToolPanelUI ui = GetPopupUI();
            if (ui == null) {
                Debug.LogError("ui is null");
                return;
            }
            UpgradeToolPanelViewStrategy choosenStrategy;
            if (strategies.TryGetValue(upgradeToolData.GetType(), out choosenStrategy)) {
                choosenStrategy.SetView(upgradeToolData, ui);
            }
            else {
                Debug.LogError("View strategy not found");
            }
        }
    }
}
