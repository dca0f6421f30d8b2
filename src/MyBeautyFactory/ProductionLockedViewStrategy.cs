/*
 * Renders a locked item. After clearing, it shows the title, writes the unlock level into the
 * level parameter, and reveals the unlock text, the level display and the padlock.
 */
namespace MyBeautyFactory
{
    public class ProductionLockedViewStrategy : ProductionInformationBasicViewStrategy
    {
        public override void SetView(ProductionInfoData data, ProductionInformationUI infoUI)
        {
            ClearPanel(infoUI);
            
            infoUI.SetTitleName(data.title);
            infoUI.SetLevelParam(data.unlockLevel);
            infoUI.SetUnlockTextActive(true);
            infoUI.SetLevelParamManagerActive(true);
            infoUI.SetPadlockIconActive(true);
        }
    }
}
