/*
 * Holds the ad guy popup's view: when the view is created, it pushes its stored model through
 * AdGuyPopupDefaultStrategy onto the popup UI, and does nothing when GetPopupUI returns null.
 * Destroying the view only deactivates its GameObject.
 */
using SmartUI;

namespace MyBeautyFactory
{

    public class AdGuyPopupController : IItemViewHolder<AdGuyPopupData, AdGuyPopupUI>
    {
        AdGuyPopupDefaultStrategy viewStrategy = new AdGuyPopupDefaultStrategy();

        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        void SetCardData(AdGuyPopupData data)
        {
            var popup = GetPopupUI();
            if (popup == null) return;
            viewStrategy.SetView(data, popup);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

    }
}
