/*
 * Configures the tooltip for medicines, base elixirs and plant items, which the controller maps to
 * three separate instances of this class. The description text is chosen by data.toolTipType.
 * After that, the production time and storage count are set, and the description, time, storage,
 * clock and separator parts are turned on.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class MedicineInfoToolTipStrategy : ToolTipStrategies
    {
        public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
        {
            base.SetupToolTip(toolTip, data);
            if (toolTip is DefaultToolTipUI)
            {
                var actualToolTip = toolTip as DefaultToolTipUI;
                actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
                if (data.toolTipType == ToolTipType.BaseElixirDescription)
                {
                    actualToolTip.SetBaseElixirToolTipDescriptionText();
                }
                else if (data.toolTipType == ToolTipType.PlantItemDescription)
                {
                    // GetProperToolTip puts a plant's shop title into SpecialItemSourceKey and
                    // leaves PlantSourceKey null, so the else branch is the one that path takes.
                    if (data.PlantSourceKey != null)
                    {
                        actualToolTip.SetPlantsItemToolTipDescriptionText(data.PlantSourceKey);
                    }
                    else
                    {
                        actualToolTip.SetPlantsItemToolTipDescriptionText(data.SpecialItemSourceKey);
                    }
                }
                else
                {
                    actualToolTip.SetMedicineDescriptionText(data.MedicineSourceKey);
                }

                actualToolTip.SetProductionTimeText(data.ItemProductionTimeText);
                actualToolTip.SetInStorageAmountText(data.ItemAmountInStorage);

                actualToolTip.SetMedicineDescriptionTextActive(true);
                actualToolTip.SetProductionTimeTextActive(true);
                actualToolTip.SetInStorageAmountTextActive(true);

                actualToolTip.SetStorageImageActive(true);
                actualToolTip.SetClockImageActive(true);
                actualToolTip.SetMiddleSeparatorActive(true);
            }
        }
    }
}
