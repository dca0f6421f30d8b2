/*
 * Applies UpgradePopupData to UpgradePopupUI: the title with the current fill, the upgrade info
 * with the next capacity, then the close and upgrade callbacks.
 */
using UnityEngine;

namespace MyBeautyFactory {
    public class UpgradePopupViewStrategy {
        public void SetView(UpgradePopupData upgradePopupData, UpgradePopupUI upgradePopupUI) {
             
            upgradePopupUI.SetStorageTitle(upgradePopupData.isItemStorage, upgradePopupData.currentAmount,
                upgradePopupData.currentCapacity);
            upgradePopupUI.SetUpgradeInfo(upgradePopupData.isItemStorage, upgradePopupData.upgradedCapacity);
            upgradePopupUI.SetCloseButton(upgradePopupData.onButtonClose);
            upgradePopupUI.SetUpgradeButton(upgradePopupData.onButtonUpgrade);
        }
    }
}
