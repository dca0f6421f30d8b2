/*
 * View holder for one resource slot. Creating the view activates it and has the data's item
 * strategy fill the slot. SetCardData is virtual, so subclasses can change how a slot is filled.
 */
using UnityEngine;

namespace MireTra
{
    public class LockedFeatureResourceController : SmartUI.IItemViewHolder<LockedFeatureResourceData, LockedFeatureResourceUI>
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

        protected virtual void SetCardData(LockedFeatureResourceData data)
        {
            var UIPopup = GetPopupUI();
            data.viewStrategy.SetView(data,UIPopup);
        }
    }
}
