/*
 * Copies a StorageScreenData into a StorageScreenUI in one pass. storage0 drives the product
 * toggle and storage1 drives the plant toggle. Then the buttons, icon, capacity label, fill bar
 * and upgrade bounce are set.
 */
namespace MyBeautyFactory {
    public class StorageScreenViewStrategy {
        public void SetView(StorageScreenData storageScreenData, StorageScreenUI storageScreenUI) {
            storageScreenUI.SetProductStorageToggle(storageScreenData.storage0ToggleAction,
                storageScreenData.isStorage0On);
            storageScreenUI.SetPlantStorageToggle(storageScreenData.storage1ToggleAction,
                storageScreenData.isStorage1On);
            storageScreenUI.SetCloseButton(storageScreenData.oncloseButtonClick);
            storageScreenUI.SetUpgradeButton(storageScreenData.onUpgradeButtonClick);
            storageScreenUI.SetStorageIcon(storageScreenData.storageIconSprite);
            storageScreenUI.SetCapacityLabel(storageScreenData.isPlantStorage);
            // Passes true for onInit, marking this as the bar's initial fill.
            storageScreenUI.SetAmountBar(storageScreenData.currentItemAmount, storageScreenData.maxItemAmount, true);
            storageScreenUI.SetUpgradeButtonBouncing(storageScreenData.isUpgradeAvailable);
        }
    }
}
