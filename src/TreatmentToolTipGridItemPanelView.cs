/*
 * Copies one row's icon and owned/required amounts into its panel UI.
 */
using UnityEngine;

public class TreatmentToolTipGridItemPanelView
{
    public void SetView(TreatmentToolTipItemData itemData, TreatmentToolTipItemPanelUI panelUI)
    {
        panelUI.SetPrerequisiteImage(itemData.iconSprite);
        panelUI.SetAmountText(itemData.possessAmountOfPrerequisite,itemData.requiredAmountOfPrerequisite);
    }
}
