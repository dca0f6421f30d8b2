/*
 * View holder for the no-connection popup. When created, it activates itself and, if its popup UI
 * exists, applies the stored data through the data's strategy. A missing UI makes it return
 * silently, while a missing strategy logs an error. Destroying the view only deactivates the
 * object.
 */
using SmartUI;
using UnityEngine;

namespace MireTra
{
    public class NoInternetConnectionPopupController : IItemViewHolder<NoInternetConnectionPopupData, NoInternetConnectionPopup>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(NoInternetConnectionPopupData noInternetConnectionData)
        {
            NoInternetConnectionPopup ui = GetPopupUI();
            if (ui == null)
            {
                return;
            }
            if (noInternetConnectionData.viewStrategy != null)
            {
                noInternetConnectionData.viewStrategy.SetView(noInternetConnectionData, ui);
            }
            else
            {
                Debug.LogError("View strategy not found");
            }
        }
    }
}
