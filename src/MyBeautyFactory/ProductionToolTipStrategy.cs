/*
 * Configures the tooltip for a sowing or production item. It sets the title, the currency icon,
 * the production time text, the cost and the storage count. It then turns on the sowing panel,
 * time, storage and clock parts, plus the separator. All values come straight from ToolTipData.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionToolTipStrategy : ToolTipStrategies
    {
        public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
        {
            base.SetupToolTip(toolTip, data);
            if (toolTip is DefaultToolTipUI)
            {
                var actualToolTip = toolTip as DefaultToolTipUI;
                actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
                actualToolTip.SetCurrencyImage(data.CurrencyImage);
                actualToolTip.SetProductionTimeText(data.ItemProductionTimeText);
                actualToolTip.SetSowingProductionCost(data.SowingItemProductionCost);
                actualToolTip.SetInStorageAmountText(data.ItemAmountInStorage);

                actualToolTip.SetSowingProductionPanelActive(true);
                actualToolTip.SetProductionTimeTextActive(true);
                actualToolTip.SetStorageImageActive(true);
                actualToolTip.SetClockImageActive(true);
                actualToolTip.SetInStorageAmountTextActive(true);
                actualToolTip.SetMiddleSeparatorActive(true);
            }
        }
    }
}
