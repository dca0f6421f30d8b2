/*
 * A stateless bridge that copies an item's icon and its owned and required counts onto a panel UI.
 */
using UnityEngine;

public class ClientToolTipGridItemPanelView
{
    public void SetView(ClientToolTipItemData itemData, ClientToolTipItemPanelUI panelUI)
    {
        panelUI.SetPrerequisiteImage(itemData.iconSprite);
        panelUI.SetAmountText(itemData.possessAmountOfPrerequisite, itemData.requiredAmountOfPrerequisite);
    }
}
