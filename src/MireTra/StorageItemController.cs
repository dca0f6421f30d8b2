/*
 * Holds one storage item cell. On create it activates and draws its data through the data's own
 * view strategy; on destroy it only deactivates.
 */
namespace MireTra
{
    public class StorageItemController : global::SmartUI.IItemViewHolder<StorageItemData, StorageItemUI>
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

        protected virtual void SetCardData(StorageItemData storageItemData)
        {
            var ui = GetPopupUI();
            storageItemData.viewStrategy.SetView(storageItemData, ui);
        }
    }
}
