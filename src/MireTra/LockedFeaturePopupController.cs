/*
 * View holder for the locked-feature popup. Creating the view activates it and passes the data to
 * its own viewStrategy, which decides what the popup shows. Destroying the view deactivates it.
 */
using UnityEngine;

namespace MireTra
{
    public class LockedFeaturePopupController : SmartUI.IItemViewHolder<LockedFeaturePopupData, LockedFeaturePopup>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        private void SetCardData(LockedFeaturePopupData data)
        {
            var UIPopup = GetPopupUI();
            data.viewStrategy.SetView(data, UIPopup);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
