/*
 * Renders the info panel for an item that has requirements. After clearing, it fills the title,
 * time, stored amount and one requirement slot per item, then reveals those elements.
 */
namespace MyBeautyFactory
{
    public class ProductionInformationRequiredViewStrategy : ProductionInformationBasicViewStrategy
    {
        public override void SetView(ProductionInfoData data, ProductionInformationUI infoUI)
        {
            ClearPanel(infoUI);

            infoUI.SetTitleName(data.title);
            infoUI.SetCureTime(data.productionTime);
            infoUI.SetItemsInStorage(data.amountText);

            // Each requirement goes to the slot with the same index, so the list must not hold
            // more entries than the UI has slots; for example, 3 items fill slots 0 to 2.
            for (int i = 0; i < data.requiredItems.Count; i++)
            {
                infoUI.SetProductionRequired(i, data.requiredItems[i]);
            }
            
            infoUI.SetTitleActive(true);
            infoUI.SetCureTimeActive(true);
            infoUI.SetStorageImageActive(true);
            infoUI.SetItemsInStorageActive(true);
            infoUI.SetTimerImageActive(true);
            infoUI.SetSubtitleActive(true);
            infoUI.SetAddToQueueButtonActive(true);
            infoUI.SetSeparatorActive(true);
        }
    }
}
