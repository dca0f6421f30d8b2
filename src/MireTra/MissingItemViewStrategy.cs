/*
 * Draws a storage cell as a current/required counter with the checkmark hidden whatever the
 * amounts, then wires the click, press and release callbacks.
 */
namespace MireTra
{
    public class MissingItemViewStrategy : ItemViewStrategy
    {
        public override void SetView(StorageItemData storageItemData, StorageItemUI storageItemUI)
        {
            ClearScreen(storageItemUI);

            storageItemUI.SetItemIcon(storageItemData.ItemImage);
            storageItemUI.SetItemsRequiredCounter(storageItemData.ItemAmount, storageItemData.ItemsRequired);
            // Stays hidden even when ItemAmount already meets ItemsRequired, unlike the check-mark
            // strategy.
            storageItemUI.SetCheckmarkActive(false);
            storageItemUI.SetStorageItemButton(storageItemData.OnClick);
            storageItemUI.SetOnPointDownHandler(storageItemData.OnPointerDown);
            storageItemUI.SetOnPointerUpHandler(storageItemData.OnPointerUp);
        }
    }
}
