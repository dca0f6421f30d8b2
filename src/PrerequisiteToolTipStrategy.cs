/*
 * Fills the prerequisites grid with one view per prerequisitesToolTipItemData entry, which must be
 * non-null for the foreach. It then writes the storage count, production time and title, and turns
 * on the grid, texts, clock, storage image and separator.
 */
using UnityEngine;

public class PrerequisiteToolTipStrategy : ToolTipStrategies
{
    public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        base.SetupToolTip(toolTip, data);
        if (toolTip is DefaultToolTipUI)
        {
            var actualToolTip = toolTip as DefaultToolTipUI;
            actualToolTip.GetPrerequisitesGridLayoutManger().ClearScroll();
            foreach (var prerequisites in data.prerequisitesToolTipItemData)
            {
                actualToolTip.GetPrerequisitesGridLayoutManger().AddView(prerequisites);
            }
            actualToolTip.SetInStorageAmountText(data.ItemAmountInStorage);
            actualToolTip.SetProductionTimeText(data.ItemProductionTimeText);

            actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
            actualToolTip.SetPrerequisitesToolTipGridLayoutVisible(true);

            actualToolTip.SetInStorageAmountTextActive(true);
            actualToolTip.SetProductionTimeTextActive(true);
            actualToolTip.SetMiddleSeparatorActive(true);


            actualToolTip.SetClockImageActive(true);
            actualToolTip.SetStorageImageActive(true);
        }
    }
}
