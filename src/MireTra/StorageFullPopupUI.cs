/*
 * Presents the storage-full popup. The title, info title and info text each receive the translated
 * name of the product or plant storage under one shared parameter tag. The icon switches between
 * two sprites, and three buttons take their callbacks. The sell button is the only one whose
 * visibility follows its callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

namespace MireTra
{
    public class StorageFullPopupUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI CloseButton;
        [SerializeField] private LocalizationParamsManager infoParamLoc;
        [SerializeField] private LocalizationParamsManager infoTitleParamLoc;
        [SerializeField] private Sprite plantStorageSprite;
        [SerializeField] private Sprite productStorageSprite;
        [SerializeField] private Image storageIcon;
        [SerializeField] private LocalizationParamsManager titleParamLoc;
        [SerializeField] private ButtonUI UpgradeButton;
        [SerializeField] private ButtonUI SellButton;
        
        /// <summary>
        /// Term keys are picked in the inspector. The translated term fills the storageParamLocTag
        /// parameter in each of the three texts.
        /// </summary>
        [TermsPopup] [SerializeField] private string plantStorageTerm = "-";
        [TermsPopup] [SerializeField] private string productStorageTerm = "-";
        [SerializeField] private string storageParamLocTag = "STORAGE";
        
        public void SetPopupActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }
        
        public void SetTitle(bool isProductStorage)
        {
            // false selects the plant term, which the initializer passes for the tank.
            titleParamLoc.SetParameterValue(storageParamLocTag, LocalizationManager.GetTermTranslation(isProductStorage ? productStorageTerm : plantStorageTerm));
        }

        public void SetInfoTitle(bool isProductStorage)
        {
            infoTitleParamLoc.SetParameterValue(storageParamLocTag, LocalizationManager.GetTermTranslation(isProductStorage ? productStorageTerm : plantStorageTerm));
        }

        public void SetInfo(bool isProductStorage)
        {
            infoParamLoc.SetParameterValue(storageParamLocTag, LocalizationManager.GetTermTranslation(isProductStorage ? productStorageTerm : plantStorageTerm));
        }

        public void SetStorageIcon(bool isProductStorage)
        {
            storageIcon.sprite = isProductStorage ? productStorageSprite : plantStorageSprite;
        }

        public void SetCloseButton(UnityAction onClick)
        {
            CloseButton.SetButton(onClick, null, null, null);
        }

        public void SetUpgradeButton(UnityAction onClick)
        {
            UpgradeButton.SetButton(onClick, null, null, null);
        }
        
        public void SetSellButton(UnityAction onClick)
        {
            SellButton.SetButton(onClick, null, null, null);
            // The button is set first and then hidden when the callback is null, so no sell option
            // appears when the caller offers none.
            SellButton.gameObject.SetActive(onClick != null);
        }
    }
}
