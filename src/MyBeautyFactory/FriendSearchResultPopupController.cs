/*
 * On view creation, passes the data to the strategy it carries, and that strategy fills the
 * FriendSearchResultPopup. A missing popup UI only logs an error. Destroying the view deactivates
 * the GameObject, and creation does not reactivate it.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class FriendSearchResultPopupController : IItemViewHolder<FriendSearchResultPopupData, FriendSearchResultPopup>
    {
        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        private void SetCardData(FriendSearchResultPopupData data)
        {

            FriendSearchResultPopup popupUI = GetPopupUI();

            if (popupUI == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            data.strategy.SetView(data, popupUI);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
