/*
 * Holds the upgrade popup's widgets and fills them with localized terms. The isItemStorage flag
 * picks either item or ingredient keys for both the title and the info text. Numbers go in through
 * named localization parameters.
 */
namespace MyBeautyFactory {
    using I2.Loc;
    using UnityEngine;
    using UnityEngine.Events;

    public class UpgradePopupUI : MonoBehaviour {
        [SerializeField]
        private ButtonUI closeButton;

        [SerializeField]
        private Localize storageInfo;
        
        [SerializeField]
        private Localize storageTitle;
        
        [SerializeField]
        private LocalizationParamsManager storageTitleParamLoc;
        
        /// <summary>
        /// Parameter name that the title text uses for the amount/capacity string.
        /// </summary>
        [SerializeField]
        private string titleCapacityParam = "CAPACITY";
        
        [SerializeField]
        private ButtonUI upgradeButton;
        
        [SerializeField]
        private LocalizationParamsManager upgradeInfoParamLoc;

        [SerializeField]
        private string capacityInfoParam = "CAPACITY";

        [SerializeField]
        private UpgradeToolsPanelUI upgradeToolsPanelUI;
        
        [TermsPopup, SerializeField]
        private string ingredientStorageInfoKey = "-";
        
        [TermsPopup, SerializeField]
        private string ingredientStorageTitleKey = "-";
        
        [TermsPopup, SerializeField]
        private string itemStorageInfoKey = "-";
        
        [TermsPopup, SerializeField]
        private string itemStorageTitleKey = "-";

        /// <summary>
        /// Sets the title term, then sets its parameter to the amount and capacity joined by a
        /// slash; for example, 12 and 20 give "12/20".
        /// </summary>
        public void SetStorageTitle(bool isItemStorage, int currentAmount, int currentCapacity)
        {
            storageTitle.SetTerm(isItemStorage ? itemStorageTitleKey : ingredientStorageTitleKey);

            storageTitleParamLoc.SetParameterValue(titleCapacityParam,
                (currentAmount + "/" + currentCapacity));
        }

        public void SetCloseButton(UnityAction onClick) {
            closeButton.SetButton(onClick);
        }

        public void SetUpgradeButton(UnityAction onClick) {
            upgradeButton.SetButton(onClick);
        }

        /// <summary>
        /// Shows the capacity after upgrading through the info text's parameter, picking the info
        /// term by the same flag as the title.
        /// </summary>
        public void SetUpgradeInfo(bool isItemStorage, int upgradedAmount)
        {
            storageInfo.SetTerm(isItemStorage ? itemStorageInfoKey : ingredientStorageInfoKey);

            upgradeInfoParamLoc.SetParameterValue(capacityInfoParam,
                upgradedAmount.ToString());
        }

        /// <summary>
        /// Exposed so that UpgradeInitializer can fill the three tool slots after the popup itself.
        /// </summary>
        public UpgradeToolsPanelUI GetUpgradeToolsPanelUI() {
            return upgradeToolsPanelUI;
        }
    }
}
