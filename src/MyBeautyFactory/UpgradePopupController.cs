/*
 * Ties popup data to its UpgradePopupUI. When the view holder creates the view, it activates the
 * object and applies the held data through the view strategy; on destroy, it deactivates the
 * object. The UI component is looked up on the same GameObject at each call, and a missing
 * component only logs an error.
 */
namespace MyBeautyFactory {
    using SmartUI;
    using UnityEngine;

    public class UpgradePopupController : IItemViewHolder<UpgradePopupData, UpgradePopupUI> {
        private UpgradePopupViewStrategy viewStrategy = new UpgradePopupViewStrategy();

        public override void OnViewCreate() {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy() {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(UpgradePopupData upgradePopupData) {
            UpgradePopupUI ui = GetUpgradePopupUI();
            if (ui == null) {
                Debug.LogError("ui is null");
                return;
            }
            viewStrategy.SetView(upgradePopupData, ui);
        }

        public UpgradeToolsPanelUI GetUpgradeToolsPanelUI() {
            UpgradePopupUI ui = GetUpgradePopupUI();
            if (ui == null) {
                Debug.LogError("ui is null");
                return null;
            }
            return ui.GetUpgradeToolsPanelUI();
        }

        UpgradePopupUI GetUpgradePopupUI() {
            // Unity's overloaded null check also catches a destroyed object.
            if (gameObject == null) {
                Debug.LogError("controller is null");
                return null;
            }
            return gameObject.GetComponent<UpgradePopupUI>();
        }
    }
}
