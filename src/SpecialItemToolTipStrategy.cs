/*
 * Configures the tooltip for a special item. It sets the title key, a description built from
 * SpecialItemSourceKey and the storage count, then turns on the description, storage text, storage
 * image and separator.
 */
using UnityEngine;

public class SpecialItemToolTipStrategy : ToolTipStrategies
{
    public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        base.SetupToolTip(toolTip, data);
        if (toolTip is DefaultToolTipUI)
        {
            var actualToolTip = toolTip as DefaultToolTipUI;
            actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
            actualToolTip.SetSpecialItemToolTipDescriptionText(data.SpecialItemSourceKey);
            actualToolTip.SetInStorageAmountText(data.ItemAmountInStorage);

            actualToolTip.SetMedicineDescriptionTextActive(true);
            actualToolTip.SetInStorageAmountTextActive(true);
            actualToolTip.SetStorageImageActive(true);
            actualToolTip.SetMiddleSeparatorActive(true);
        }
    }
}
