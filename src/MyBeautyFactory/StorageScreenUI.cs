/*
 * Wraps the storage screen's serialized widgets behind small setters, so a view strategy can fill
 * the screen from data. Both storage toggles are registered with one ToggleGroup. The capacity
 * label gets a localized storage name injected as a parameter. The item scroll and the slot
 * spawner are handed out for other code to fill.
 */
using MireTra;
namespace MyBeautyFactory {
    using I2.Loc;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    public class StorageScreenUI : MonoBehaviour {
        [SerializeField]
        ToggleUI productStorageToggle;
        [SerializeField]
        ToggleUI plantStorageToggle;
        [SerializeField]
        ProgressBarUI amountBar;
        [SerializeField]
        StorageItemsScrollPanelManager itemsScroll;
        [SerializeField]
        ButtonUI closeButton;
        [SerializeField]
        ButtonUI upgradeButton;
        [SerializeField]
        ToggleGroup storagesToggleGroup;
        [SerializeField]
        Image storageIcon;
        [SerializeField]
        EmptySlotsSpawner slotsSpawner;
        [SerializeField]
        private RefreshScroll refreshScroll;

        [SerializeField]
        private LocalizationParamsManager capacityLabel;

        /// <summary>
        /// Name of the parameter in the capacity label's localized text that receives the storage
        /// name.
        /// </summary>
        [SerializeField]
        private string capacityLabelParameter = string.Empty;

        [SerializeField, TermsPopup]
        string plantStorageTerm;

        [SerializeField, TermsPopup]
        string productStorageTerm;

        public void SetStorageScreenActive(bool setActive) {
            gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Passing the shared group ties this toggle to the plant toggle, so Unity's ToggleGroup
        /// keeps at most one of them on.
        /// </summary>
        public void SetProductStorageToggle(UnityAction<bool> onToggle, bool isOn) {
            productStorageToggle.SetToggle(onToggle, isOn, storagesToggleGroup);
        }

        public void SetPlantStorageToggle(UnityAction<bool> onToggle, bool isOn) {
            plantStorageToggle.SetToggle(onToggle, isOn, storagesToggleGroup);
        }

        /// <summary>
        /// Always uses the amount bar style with 0 as the fourth argument. onInit is passed
        /// through, and the view strategy sets it to true when filling the screen.
        /// </summary>
        public void SetAmountBar(int currentAmount, int maxAmount, bool onInit = false) {
            amountBar.SetBar(currentAmount, maxAmount, ProgressBarUI.progressBarType.amount, 0, onInit);
        }

        public void SetCloseButton(UnityAction onClick) {
            closeButton.SetButton(onClick);
        }

        public void SetUpgradeButton(UnityAction onClick) {
            upgradeButton.SetButton(onClick);
        }

        public void SetUpgradeButtonBouncing(bool setBouncing) {
            upgradeButton.SetBouncing(setBouncing);
        }

        public void SetStorageIcon(Sprite storageIconSprite) {
            storageIcon.sprite = storageIconSprite;
        }

        /// <summary>
        /// Looks up the translation of the plant or product term, then writes it into the capacity
        /// label's parameter, so the label shows the storage name in the current language.
        /// </summary>
        public void SetCapacityLabel(bool isPlantStorage) {
            capacityLabel.SetParameterValue(capacityLabelParameter,
                ScriptLocalization.Get(isPlantStorage ? plantStorageTerm : productStorageTerm));
        }

        public StorageItemsScrollPanelManager GetItemsScroll() {
            return itemsScroll;
        }

        public EmptySlotsSpawner GetSlotsSpawner() {
            return slotsSpawner;
        }

        public void RefreshScrollPosition()
        {
            refreshScroll.RefreshScrollPosition();
        }
    }
}
