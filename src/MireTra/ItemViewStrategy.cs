/*
 * Base for strategies that draw one StorageItemData onto a StorageItemUI.
 */
namespace MireTra
{
    public abstract class ItemViewStrategy
    {
        public abstract void SetView(StorageItemData storageItemData, StorageItemUI storageItemUI);

        protected void ClearScreen(StorageItemUI storageItemUI)
        {
        }
    }
}
