/*
 * Base for tool-slot view strategies. ClearPanel hides the checkmark and the buy button so that
 * each strategy starts from a blank slot.
 */
namespace MyBeautyFactory {
    public abstract class UpgradeToolPanelViewStrategy {
        public abstract void SetView(IUpgradeToolPanelData upgradeToolData, UpgradeToolPanelUI upgradeToolUI);

        protected void ClearPanel(UpgradeToolPanelUI upgradeToolUI) {
            upgradeToolUI.SetCheckmarkIconActive(false);
            upgradeToolUI.SetBuyToolsButtonActive(false);
        }
    }
}
