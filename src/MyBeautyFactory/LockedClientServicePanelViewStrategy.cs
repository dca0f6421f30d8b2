/*
 * Draws a locked panel: cleared, dark background, then the localized locked text with its unlock
 * level and the lock icon shown.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class LockedClientServicePanelViewStrategy : ClientServicePanelViewStrategy
    {
        public override void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI)
        {
            ClearPanel(clientServicePanelUI);

            // lockedTextKey is used as the term and unlockLevel fills the level parameter.
            clientServicePanelUI.SetLockedText(clientServicePanelData.lockedTextKey, clientServicePanelData.unlockLevel);

            clientServicePanelUI.SetBg(true);
            clientServicePanelUI.SetLockedTextLocActive(true);
            clientServicePanelUI.SetLockedIconObjectActive(true);
        }
    }
}
