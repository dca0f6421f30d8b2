/*
 * Applies storage-full popup data to its UI. The storage kind drives both titles, the info text
 * and the icon. Each of the three callbacks goes to its button, and the sell button hides when its
 * callback is null.
 */
namespace MireTra
{
    public class StorageFullPopupViewStrategy
    {
        public void SetView(StorageFullPopupData storageFullPopupData, StorageFullPopupUI storageFullPopupUI)
        {
            storageFullPopupUI.SetTitle(storageFullPopupData.isProductStorage);
            storageFullPopupUI.SetInfoTitle(storageFullPopupData.isProductStorage);
            storageFullPopupUI.SetInfo(storageFullPopupData.isProductStorage);
            storageFullPopupUI.SetStorageIcon(storageFullPopupData.isProductStorage);
            storageFullPopupUI.SetCloseButton(storageFullPopupData.onCloseButtonClick);
            storageFullPopupUI.SetUpgradeButton(storageFullPopupData.onUpgradeButtonClick);
            storageFullPopupUI.SetSellButton(storageFullPopupData.onSellButtonClick);

        }
    }
}
