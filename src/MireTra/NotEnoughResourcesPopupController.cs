/*
 * View holder for the not-enough-resources popup. When created, it activates itself and applies
 * its data through a view strategy it owns, not one carried in the data. It also exposes the UI's
 * storage scroll panel manager. That getter returns null when no popup UI is available.
 */
using SmartUI;
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class NotEnoughResourcesPopupController : IItemViewHolder<NotEnoughResourcesPopupData, NotEnoughResourcesPopupUI>
    {
        NotEnoughResourcesPopupViewStrategy viewStrategy = new NotEnoughResourcesPopupViewStrategy();

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(NotEnoughResourcesPopupData notEnoughResourcesPopupData)
        {
            NotEnoughResourcesPopupUI ui = GetPopupUI();
            if (ui == null)
            {
                return;
            }
            viewStrategy.SetView(notEnoughResourcesPopupData, ui);
        }

        public StorageItemsScrollPanelManager GetStorageItemsScrollPanelManager()
        {
            NotEnoughResourcesPopupUI ui = GetPopupUI();
            if (ui == null) return null;

            return ui.GetStorageItemsScrollPanelManager();
        }
    }
}
