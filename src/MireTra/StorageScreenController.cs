/*
 * Holds the storage screen view. On create it activates and draws its data with a fixed
 * StorageScreenViewStrategy. It also exposes the UI's item scroll, empty-slot spawner and scroll
 * refresh, which StorageInitializer uses to fill the item list.
 */
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class StorageScreenController : global::SmartUI.IItemViewHolder<StorageScreenData, StorageScreenUI>
    {
        /// <summary>
        /// One strategy instance serves every draw; unlike the item cells, the screen data carries
        /// no strategy.
        /// </summary>
        private StorageScreenViewStrategy viewStrategy = new StorageScreenViewStrategy();
        
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);

        
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(StorageScreenData storageScrenData)
        {
            var ui = GetPopupUI();
            if(ui==null)
            {
                UnityEngine.Debug.LogError("ui is null");
                return;
            }
            viewStrategy.SetView(storageScrenData, ui);

        }

        public StorageItemsScrollPanelManager GetItemsScroll()
        {
            var ui = GetPopupUI();
            // A missing UI logs an error and returns null; GetSlotsSpawner returns null without
            // logging.
            if (ui == null)
            {
                UnityEngine.Debug.LogError("ui is null");
                return null;
            }
            return ui.GetItemsScroll();
        }
        
        public void RefreshScrollPosition()
        {
            var ui = GetPopupUI();
            ui.RefreshScrollPosition();
        }
        
        public EmptySlotsSpawner GetSlotsSpawner()
        {
            var ui = GetPopupUI();
            if (ui == null)
            {
                return null;
            }
            return ui.GetSlotsSpawner();
        }
    }
}
