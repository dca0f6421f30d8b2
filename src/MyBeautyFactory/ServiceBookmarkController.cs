/*
 * Item view holder for one ServiceBookmarkData. When its view is created it activates its object
 * and hands the held data and its UI to the data's view strategy, so the strategy the data carries
 * decides the bookmark's look. Destroying the view only deactivates the object.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ServiceBookmarkController : IItemViewHolder<ServiceBookmarkData, ServiceBookmarkUI>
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

        protected virtual void SetCardData(ServiceBookmarkData serviceBookmarkData)
        {
            ServiceBookmarkUI popupUI = GetPopupUI();
            data.viewStrategy.SetView(serviceBookmarkData, popupUI);
        }

        public void SetToggleOn(bool isOn)
        {
            ServiceBookmarkUI popupUI = GetPopupUI();
            popupUI.SetToggleOn(isOn);
        }
    }
}
