/*
 * Acts as the view holder for the client-dismiss popup: on view creation it hands the held data to
 * a ClientDismissPopupStrategy, and on view destruction it only hides its GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ClientDismissPopupController : SmartUI.IItemViewHolder<ClientDismissPopupData, ClientDismissPopupUI>
    {
        /// <summary>
        /// The strategy keeps no state, so one instance serves every view this controller shows.
        /// </summary>
        private ClientDismissPopupStrategy strategy = new ClientDismissPopupStrategy();

        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        private void SetCardData(ClientDismissPopupData data)
        {
            var cpUI = GetPopupUI();
            // Without a popup UI the error is logged and the view is left as it was.
            if (cpUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            strategy.SetView(data, cpUI);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
