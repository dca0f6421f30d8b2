/*
 * Land expansion popup holder that draws with its own fixed view strategy rather than one taken
 * from the data, and exposes the popup's scroll panel to its initializer.
 */
using SmartUI;
using UnityEngine;
using MireTra;

namespace MyBeautyFactory {
    public class LandExpansionPopupController : IItemViewHolder<LandExpansionPopupData, LandExpansionPopupUI> {
        private readonly LandExpansionPopupViewStrategy viewStrategy = new LandExpansionPopupViewStrategy();

        public override void OnViewCreate() {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy() {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(LandExpansionPopupData landExpansionPopupData) {
            var panelUI = GetPopupUI();
            if (panelUI == null) {
                return;
            }

            viewStrategy.SetView(landExpansionPopupData, panelUI);
        }

        public StorageItemsScrollPanelManager GetStorageItemsScrollPanelManager() {
            var panelUI = GetPopupUI();
            if (panelUI == null) {
                // Returns null when no popup UI is found.
                return null;
            }

            return panelUI.GetStorageItemsScrollPanelManager();
        }
    }
}
