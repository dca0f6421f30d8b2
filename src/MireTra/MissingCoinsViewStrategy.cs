/*
 * Draws a storage cell as a coin counter showing the icon and the current and required amounts,
 * then wires the click, press and release callbacks.
 */
namespace MireTra
{
    public class MissingCoinsViewStrategy : ItemViewStrategy
    {
        public override void SetView(StorageItemData storageItemData, StorageItemUI storageItemUI)
        {
            ClearScreen(storageItemUI);

            storageItemUI.SetItemIcon(storageItemData.ItemImage);
            storageItemUI.SetItemsRequiredCounterCoins(storageItemData.ItemAmount, storageItemData.ItemsRequired);
            // The checkmark shows once the amount meets the requirement: 5 of 5 shows it, 4 of 5
            // hides it.
            storageItemUI.SetCheckmarkActive(storageItemData.ItemAmount >= storageItemData.ItemsRequired);
            storageItemUI.SetStorageItemButton(storageItemData.OnClick);
            storageItemUI.SetOnPointDownHandler(storageItemData.OnPointerDown);
            storageItemUI.SetOnPointerUpHandler(storageItemData.OnPointerUp);
        }
    }
}
