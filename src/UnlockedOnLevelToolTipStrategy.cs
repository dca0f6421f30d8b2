/*
 * Shows a title and an unlock message built from medicineUnlockLevel, displayed through the long
 * description part.
 */
using UnityEngine;

public class UnlockedOnLevelToolTipStrategy : ToolTipStrategies
{
    public override void SetupToolTip(ToolTipBaseUI toolTip, ToolTipData data)
    {
        base.SetupToolTip(toolTip, data);
        if (toolTip is DefaultToolTipUI)
        {
            var actualToolTip = toolTip as DefaultToolTipUI;
            actualToolTip.SetToolTipTitle(data.ToolTipTitleKey);
            actualToolTip.SetUnlockDescriptionText(data.medicineUnlockLevel);
            actualToolTip.SetLongDescriptionTextActive(true);
        }
    }
}
