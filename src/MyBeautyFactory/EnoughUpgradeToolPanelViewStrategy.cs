/*
 * Fills a tool slot for the case where enough items are held. It resets the slot, then shows the
 * icon, the counts and the checkmark, and leaves the buy button hidden.
 */
namespace MyBeautyFactory {
    public class EnoughUpgradeToolPanelViewStrategy : UpgradeToolPanelViewStrategy {
        public override void SetView(IUpgradeToolPanelData upgradeToolData, UpgradeToolPanelUI upgradeToolUI) {
            // A hard cast is used because the controller picks this strategy only for this exact
            // data type.
            EnoughUpgradeToolPanelData enoughUpgradeToolPanelData = (EnoughUpgradeToolPanelData)upgradeToolData;

            ClearPanel(upgradeToolUI);

            upgradeToolUI.SetToolIcon(enoughUpgradeToolPanelData.ToolSprite);
            upgradeToolUI.SetToolsAmount(enoughUpgradeToolPanelData.CurrentToolAmount,
                enoughUpgradeToolPanelData.RequiredToolAmount);
            upgradeToolUI.SetCheckmarkIconActive(true);
        }
    }
}
