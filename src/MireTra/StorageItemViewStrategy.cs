/*
 * Draws a plain storage cell: the icon, the amount coloured by the IsCommon flag, no checkmark,
 * and the click, press and release callbacks. In the storage screen OnClick is null and pressing
 * shows the tooltip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MireTra
{
    public class StorageItemViewStrategy : ItemViewStrategy
    {
        public override void SetView(StorageItemData storageItemData, StorageItemUI storageItemUI)
        {
            ClearScreen(storageItemUI);

            storageItemUI.SetItemIcon(storageItemData.ItemImage);
            storageItemUI.SetItemAmount(storageItemData.ItemAmount, storageItemData.IsCommon);
            storageItemUI.SetCheckmarkActive(false);
            storageItemUI.SetStorageItemButton(storageItemData.OnClick);
            storageItemUI.SetOnPointDownHandler(storageItemData.OnPointerDown);
            storageItemUI.SetOnPointerUpHandler(storageItemData.OnPointerUp);
        }
    }
}
