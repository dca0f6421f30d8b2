/*
 * Holds inspector-assigned references to the parts of the shop screen and gives them simple
 * setters and getters. ShopScreenViewStrategy.ClearScreen hides the optional parts through the
 * Set...Active methods. ShopScreenController passes the scroll managers, scroll locks, subcategory
 * panel and currency panels out to other code. No state is kept beyond these references, and each
 * method needs its reference assigned in the inspector.
 */
using SmartUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using MireTra;

namespace MyBeautyFactory
{
    public class ShopScreenUI : MonoBehaviour
    {
        [SerializeField]
        private ButtonUI backButton;

        [SerializeField]
        private ShopCategoriesScrollPanelManager categoriesScroll;

        /// <summary>
        /// Two separate ScrollLock components, one for the categories scroll and one for the
        /// most-popular offers scroll. They are only handed out here, never used.
        /// </summary>
        [SerializeField]
        private ScrollLock categoriesScrollLock;

        [SerializeField]
        private ButtonUI closeButton;

        [SerializeField]
        private CurrencyPanelUI hardCurrencyPanel;

        [SerializeField]
        private ShopItemsScrollPanelManager itemsScroll;

        [SerializeField]
        private GameObject nothingStoredLabel;

        [SerializeField]
        private TextMeshProUGUI mostPopularLabel;

        [SerializeField]
        private MostPopularOfferPopupUI mostPopularOfferPopup;

        [SerializeField]
        private ScrollLock mostPopularOffersScrollLock;

        [SerializeField]
        private ShopMostPopularScrollPanelManager mostPopularScroll;

        [SerializeField]
        private CurrencyPanelUI softCurrencyPanel;

        [SerializeField]
        public TogglableButtonsHorizontalPanelUI subcategoriesPanel;

        [SerializeField]
        private TextMeshProUGUI title;

        public void SetBackButtonActive(bool setActive)
        {
            backButton.SetButtonActive(setActive);
        }

        /// <summary>
        /// The subcategories panel is switched through its GameObject directly. The three scrolls
        /// below go through their managers' SetScrollPanelActive instead.
        /// </summary>
        public void SetSubcategoriesPanelActive(bool setActive)
        {
            subcategoriesPanel.gameObject.SetActive(setActive);
        }

        public void SetCategoriesScrollActive(bool setActive)
        {
            categoriesScroll.SetScrollPanelActive(setActive);
        }

        public void SetMostPopularScrollActive(bool setActive)
        {
            mostPopularScroll.SetScrollPanelActive(setActive);
        }

        public void SetItemsScrollActive(bool setActive)
        {
            itemsScroll.SetScrollPanelActive(setActive);
        }

        public TogglableButtonsHorizontalPanelUI GetSubcategoriesPanel()
        {
            return subcategoriesPanel;
        }
        
        public ShopCategoriesScrollPanelManager GetCategoriesScroll()
        {
            return categoriesScroll;
        }

        public ShopMostPopularScrollPanelManager GetMostPopularScroll()
        {
            return mostPopularScroll;
        }

        public ShopItemsScrollPanelManager GetItemsScroll()
        {
            return itemsScroll;
        }

        public ScrollLock GetCategoriesScrollLock()
        {
            return categoriesScrollLock;
        }

        public ScrollLock GetMostPopularOffersScrollLock()
        {
            return mostPopularOffersScrollLock;
        }

        public CurrencyPanelUI GetSoftCurrencyPanel()
        {
            return softCurrencyPanel;
        }

        public CurrencyPanelUI GetHardCurrencyPanel()
        {
            return hardCurrencyPanel;
        }

        /// <summary>
        /// Close and back buttons are wired the same way, each receiving the caller's UnityAction
        /// through ButtonUI.SetButton.
        /// </summary>
        public void SetCloseButton(UnityAction closeAction)
        {
            closeButton.SetButton(closeAction, null, null, null, true);
        }

        public void SetBackButton(UnityAction backAction)
        {
            backButton.SetButton(backAction, null, null, null, true);
        }

        public void SetTitle(string titleText)
        {
            title.text = titleText;
        }

        /// <summary>
        /// Hands the whole subcategory array to the horizontal panel. SetSubcategoryBadgeActive
        /// then addresses one of that panel's buttons by buttonID.
        /// </summary>
        public void SetSubcategoriesPanel(TogglableButtonData[] subcategoriesData)
        {
            subcategoriesPanel.SetButtonsPanel(subcategoriesData);
        }

        public void SetSubcategoryBadgeActive(int buttonID, bool setActive)
        {
            subcategoriesPanel.SetBadgeActive(buttonID, setActive);
        }

        /// <summary>
        /// The most-popular label is a TextMeshProUGUI, so its GameObject is toggled; the
        /// nothing-stored label is already a GameObject.
        /// </summary>
        public void SetMostPopularLabelActive(bool setActive)
        {
            mostPopularLabel.gameObject.SetActive(setActive);
        }

        public void SetNothingStoredLabelActive(bool setActive)
        {
            nothingStoredLabel.SetActive(setActive);
        }
    }
}
