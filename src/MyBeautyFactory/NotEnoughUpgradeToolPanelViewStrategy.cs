/*
 * Fills a tool slot for the case where items are short. After resetting the slot, it shows the
 * icon and counts, binds the buy button to the callback with the price as its label, and makes the
 * button visible.
 */
namespace MyBeautyFactory {
    public class NotEnoughUpgradeToolPanelViewStrategy : UpgradeToolPanelViewStrategy {
        public override void SetView(IUpgradeToolPanelData upgradeToolData, UpgradeToolPanelUI upgradeToolUI) {
            NotEnoughUpgradeToolPanelData notEnoughUpgradeToolPanelData =
                (NotEnoughUpgradeToolPanelData)upgradeToolData;

            ClearPanel(upgradeToolUI);

            upgradeToolUI.SetToolIcon(notEnoughUpgradeToolPanelData.ToolSprite);
            upgradeToolUI.SetToolsAmount(notEnoughUpgradeToolPanelData.CurrentToolAmount,
                notEnoughUpgradeToolPanelData.RequiredToolAmount);
            upgradeToolUI.SetBuyToolButton(notEnoughUpgradeToolPanelData.OnBuyButtonClick, notEnoughUpgradeToolPanelData.MissingToolsPrice);
            upgradeToolUI.SetBuyToolsButtonActive(true);
        }
    }
}
