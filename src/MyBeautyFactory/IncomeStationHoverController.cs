/*
 * Hover panel holder for an income station that activates itself and, when a popup UI exists, lets
 * the data's strategy fill it.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory {
    public class IncomeStationHoverController : IItemViewHolder<IncomeStationHoverData, IncomeStationHoverUI> {
        public override void OnViewCreate() {
            gameObject.SetActive(true);
            SetData(data);
        }

        public override void OnViewDestroy() {
            gameObject.SetActive(false);
        }

        private void SetData(IncomeStationHoverData data) {
            var ui = GetPopupUI();
            if (ui != null) {
                data.viewStrategy.SetView(data, ui);
            }
        }
    }
}
