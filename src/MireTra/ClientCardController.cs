/*
 * Shows a client card in a list view. On creation it activates its GameObject and passes the
 * card's ClientCardData and popup UI to the data's viewStrategy, which fills the card. Destruction
 * only deactivates the GameObject.
 */
using MyBeautyFactory;
namespace MireTra
{
    using SmartUI;
    using UnityEngine;
    using UnityEngine.UI;

    public class ClientCardController : IItemViewHolder<ClientCardData, ClientCardUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);

            SetCardData(this.data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ClientCardData clientCardData)
        {
            ClientCardUI clientCardUI = this.GetPopupUI();
            // Without a popup UI there is nothing to fill, so the strategy is skipped.
            if (clientCardUI == null)
            {
                return;
            }
            // The strategy is taken from this.data, even when a different ClientCardData is passed
            // in.
            this.data.viewStrategy.SetView(clientCardData, clientCardUI);
        }

        public ClientServicePanelsManager GetClientServicePanelsManager()
        {
            ClientCardUI clientCardUI = GetPopupUI();
            if (clientCardUI == null)
            {
                return null;
            }
            return clientCardUI.GetClientServicePanelsManager();
        }
    }
}
