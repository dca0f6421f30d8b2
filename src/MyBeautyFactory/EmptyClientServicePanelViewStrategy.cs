/*
 * Draws an empty panel: everything cleared, dark background, and only the empty-text object shown.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class EmptyClientServicePanelViewStrategy : ClientServicePanelViewStrategy
    {
        public override void SetView(ClientServicePanelData clientServicePanelData,
            ClientServicePanelUI clientServicePanelUI)
        {
            ClearPanel(clientServicePanelUI);

            clientServicePanelUI.SetBg(true);
            clientServicePanelUI.SetEmptyTextObjectActive(true);
        }
    }
}
