/*
 * Copies one prerequisite's icon and its possessed and required amounts into a panel UI.
 */
using UnityEngine;

public class PrerequisitesToolTipGridItemPanelView 
{
    /// <summary>
    /// Passes the possessed amount first and the required amount second, matching SetAmountText's
    /// parameter order.
    /// </summary>
    public void SetView(PrerequisitesToolTipItemData panelData, PrerequisitesToolTipItemPanelUI panelUI)
    {
        panelUI.SetPrerequisiteImage(panelData.iconSprite);
        panelUI.SetAmountText(panelData.possessAmountOfPrerequisite, panelData.requiredAmountOfPrerequisite);
    }
}
