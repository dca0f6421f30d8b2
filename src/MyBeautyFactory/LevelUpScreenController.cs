/*
 * Level-up screen holder. On view creation it looks for LevelUpScreenUI on its own object, not
 * through GetPopupUI, and applies the data's strategy. Unlike the other holders it neither
 * activates nor deactivates its object. Each missing piece stops the work with a logged error.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory {
    public class LevelUpScreenController : IItemViewHolder<LevelUpScreenData, LevelUpScreenUI> {
        public override void OnViewCreate() {
            SetUnlockedFeatureCardData(data);
        }

        public override void OnViewDestroy() {}

        public UnlockedFeaturesScrollPanelManager GetUnlockedFeatureScroll() {
            var panelUI = GetPopupUI();
            if (panelUI != null) {
                return panelUI.GetUnlockedFeatureScroll();
            }

            return null;
        }

        public ButtonUI GetContinueButton() {
            var panelUI = GetPopupUI();
            if (panelUI == null) {
                return null;
            }

            return panelUI.GetContinueButton();
        }

        private void SetUnlockedFeatureCardData(LevelUpScreenData levelUpData) {
            // Unity's equality makes a destroyed object compare equal to null, so this also
            // catches a destroyed holder.
            if (gameObject == null) {
                Debug.LogError("controller is null");
                return;
            }

            var ui = gameObject.GetComponent<LevelUpScreenUI>();
            if (ui == null) {
                Debug.LogError("ui is null");
                return;
            }

            // A missing strategy is logged and leaves the screen as it was.
            if (levelUpData.viewStrategy != null) {
                levelUpData.viewStrategy.SetView(levelUpData, ui);
            } else {
                Debug.LogError("View strategy not found");
            }
        }
    }
}
