/*
 * Configures the tooltip for an enhanced medicine. It sets the title key, the fixed enhancement
 * description and the storage count. It then turns on the description, storage text, storage image
 * and middle separator. The clock and production time are left off, since no time is written here.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class EnhancementToolTipStrategy : ToolTipStrategies
    {
        public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
        {
            base.SetupToolTip(toolTip, data);
            if (toolTip is DefaultToolTipUI)
            {
                var actualToolTip = toolTip as DefaultToolTipUI;
                actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
                actualToolTip.SetEnhancementToolTipDescriptionText();
                actualToolTip.SetInStorageAmountText(data.ItemAmountInStorage);
                
                actualToolTip.SetMedicineDescriptionTextActive(true);
                actualToolTip.SetInStorageAmountTextActive(true);
                actualToolTip.SetStorageImageActive(true);
                actualToolTip.SetMiddleSeparatorActive(true);
            }
        }
    }
  
}
