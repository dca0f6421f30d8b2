/*
 * View holder that activates its object and lets the strategy stored in the data render it, so the
 * data decides between the regular and the in-service avatar look. A missing UI is skipped
 * silently, destroying only deactivates the object, and viewStrategy must be set.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class CustomerAvatarController : IItemViewHolder<CustomerAvatarData, CustomerAvatarUI>
    {
        public override void OnViewCreate()
        {
            base.gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            base.gameObject.SetActive(false);
        }

        protected virtual void SetCardData(CustomerAvatarData customerAvatarData)
        {
            var popup = GetPopupUI();
            if (popup == null)
                return;
            customerAvatarData.viewStrategy.SetView(customerAvatarData, popup);
        }
    }
}
