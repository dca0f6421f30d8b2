/*
 * Draws a storage cell as a current/required counter. The checkmark shows only once the held
 * amount reaches the requirement, and the click, press and release callbacks are wired.
 */
namespace MireTra
{
    public class MissingItemWithCheckMarkViewStrategy : ItemViewStrategy
    {
        public override void SetView(StorageItemData storageItemData, StorageItemUI storageItemUI)
        {
            ClearScreen(storageItemUI);

            storageItemUI.SetItemIcon(storageItemData.ItemImage);
            storageItemUI.SetItemsRequiredCounter(storageItemData.ItemAmount, storageItemData.ItemsRequired);
            // Equal counts count as met, so 3 of 3 shows the mark.
            storageItemUI.SetCheckmarkActive(storageItemData.ItemAmount >= storageItemData.ItemsRequired);
            storageItemUI.SetStorageItemButton(storageItemData.OnClick);
            storageItemUI.SetOnPointDownHandler(storageItemData.OnPointerDown);
            storageItemUI.SetOnPointerUpHandler(storageItemData.OnPointerUp);
        }
    }
}
