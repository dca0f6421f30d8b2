/*
 * Exposes one market offer card as a flat set of setters that a MarketOfferPanelViewStrategy
 * combines. The SetXActive methods show or hide single child objects, and the value setters fill
 * texts, sprites, tags, avatars, the offer button and the localized button term. The card keeps no
 * state of its own between draws, so a strategy calls ClearPanel to hide everything and then turns
 * on only the parts its layout needs. A part that is filled but never activated stays invisible.
 * All references come from serialized fields wired in the inspector, and a setter on an unassigned
 * field throws at run time.
 */
using I2.Loc;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class MarketOfferPanelUI : MonoBehaviour {

        [SerializeField] private GameObject buySlotIcon;
        [SerializeField] private GameObject emptySlotIcon;
        [SerializeField] private GameObject sellerPanel;

        /// <summary>
        /// The two alternative action buttons. ClearPanel hides both, so after a strategy runs only
        /// the button it turned on is visible; the player-market layout shows getCashButtonObject.
        /// </summary>
        [SerializeField] private GameObject buyButtonObject;
        [SerializeField] private GameObject getCashButtonObject;
        
        [SerializeField] private GameObject bgAmountObject;
        [SerializeField] private GameObject separator;
        [SerializeField] private GameObject wiseBuyerAvatarContent;
        [SerializeField] private GameObject priceWrapper;

        /// <summary>
        /// Clickable card button; its behaviour comes entirely from the ButtonUI2Data passed to
        /// SetOfferButton, which the strategies fill from MarketOfferData.buttonData.
        /// </summary>
        [SerializeField] private ButtonUI2 offerButton;

        [SerializeField] private PlayerAvatarUI sellerAvatar;
        [SerializeField] private PlayerAvatarUI buyerAvatar;
        
        /// <summary>
        /// Tag badges for local and global offers; each MarketOfferTagUI hides itself for
        /// OfferTag.none or an unlisted value, so setting a tag can also hide the badge.
        /// </summary>
        [SerializeField] private MarketOfferTagUI localOfferTag;
        [SerializeField] private MarketOfferTagUI globalOfferTag;
        
        [SerializeField] private TextMeshProUGUI sellerName;
        [SerializeField] private TextMeshProUGUI offerNameLabel;
        [SerializeField] private TextMeshProUGUI buyerNameLabel;
        [SerializeField] private TextMeshProUGUI offerAmountLabel;    
        [SerializeField] private TextMeshProUGUI emptyLabel;
        [SerializeField] private TextMeshProUGUI priceLabel;
        [SerializeField] private TextMeshProUGUI incomeCashLabel;
        [SerializeField] private TextMeshProUGUI soldLabel;
        /// <summary>
        /// I2 Localize component: SetButtonText passes it a term key, and the displayed string
        /// comes from the localization tables rather than being set directly.
        /// </summary>
        [SerializeField] private Localize buttonText;
        
        [SerializeField] private GameObject priceBackground;
        
        [SerializeField] private Image localOfferIcon;
        [SerializeField] private Image globalOfferIcon;
        [SerializeField] private Image currencyIcon_BuyItemButton;

        /// <summary>
        /// Read through .Value by SetLocalOfferIcon and SetGlobalOfferIcon to choose between normal
        /// and grayscale rendering of the offer icon.
        /// </summary>
        [SerializeField] private MaterialReference defaultSpriteMaterial;
        [SerializeField] private MaterialReference grayscaleSpriteMaterial;

        public void SetPriceWrapperActive(bool setActive)
        {
            priceWrapper.SetActive(setActive);
        }
        
        public void SetButtonTextActive(bool setActive)
        {
            buttonText.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Hides or shows the whole card GameObject with all its children; each child keeps its own
        /// active flag while the card is hidden and shows it again when the card returns.
        /// </summary>
        public void SetMarketOfferPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }
        public void SetWiseBuyerAvatarContentActive(bool setActive)
        {
            wiseBuyerAvatarContent.SetActive(setActive);
        }
        public void SetBuySlotIconActive(bool setActive)
        {
            buySlotIcon.SetActive(setActive);
        }

        public void SetEmptySlotIconActive(bool setActive)
        {
            emptySlotIcon.SetActive(setActive);
        }

        public void SetSellerPanelActive(bool setActive)
        {
            sellerPanel.SetActive(setActive);
        }
        
        public void SetBuyButtonObjectActive(bool setActive)
        {
            buyButtonObject.SetActive(setActive);
        }
        public void SetGetCashButtonObjectActive(bool setActive)
        {
            getCashButtonObject.SetActive(setActive);
        }
        
        /// <summary>
        /// Delegates to PlayerAvatarUI rather than toggling a GameObject, so that component decides
        /// what is hidden.
        /// </summary>
        public void SetSellerAvatarActive(bool setActive)
        {
            sellerAvatar.SetPlayerAvatarActive(setActive);
        }
        
        public void SetBuyerAvatarActive(bool setActive)
        {
            buyerAvatar.SetPlayerAvatarActive(setActive);
        }
        
        public void SetSellerNameActive(bool setActive)
        {
            sellerName.gameObject.SetActive(setActive);
        }
        public void SetOfferNameLabelActive(bool setActive)
        {
            offerNameLabel.gameObject.SetActive(setActive);
        }
        public void SetBuyerNameLabelActive(bool setActive)
        {
            buyerNameLabel.gameObject.SetActive(setActive);
        }
        public void SetOfferAmountLabelActive(bool setActive)
        {
            offerAmountLabel.gameObject.SetActive(setActive);
        }
        public void SetEmptyLabelActive(bool setActive)
        {
            emptyLabel.gameObject.SetActive(setActive);
        }
        public void SetPriceLabelActive(bool setActive)
        {
            priceLabel.gameObject.SetActive(setActive);
        }
        public void SetIncomeCashLabelActive(bool setActive)
        {
            incomeCashLabel.gameObject.SetActive(setActive);
        }
        public void SetSoldLabelActive(bool setActive)
        {
            soldLabel.gameObject.SetActive(setActive);
        }

        
        public void SetLocalOfferIconActive(bool setActive)
        {
            localOfferIcon.gameObject.SetActive(setActive);
        }
        public void SetGlobalOfferIconActive(bool setActive)
        {
            globalOfferIcon.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Only switches visibility. SetLocalOfferTag can turn the badge back on afterwards, so
        /// strategies call ClearPanel before setting the tag, and the tag value then decides
        /// visibility.
        /// </summary>
        public void SetLocalOfferTagActive(bool setActive)
        {
            localOfferTag.SetTagActive(setActive);
        }
        public void SetGlobalOfferTagActive(bool setActive)
        {
            globalOfferTag.SetTagActive(setActive);
        }

        public void SetCurrencyIconActive_BuyItemButton(bool setActive)
        {
            currencyIcon_BuyItemButton.gameObject.SetActive(setActive);
        }

        public void SetCurrencyIconActive_GetCashButton(bool setActive)
        {
            currencyIcon_BuyItemButton.gameObject.SetActive(setActive);
        }

        public void SetBgAmountActive(bool setActive)
        {
            bgAmountObject.SetActive(setActive);
        }

        public void SetSeparatorActive(bool setActive)
        {
            separator.SetActive(setActive);
        }

        public void SetPriceBackgroundActive(bool setActive)
        {
            priceBackground.SetActive(setActive);
        }

        public void SetOfferButton(ButtonUI2Data data)
        {
            offerButton.SetButton(data);
        }

        public void SetSellerAvatar(PlayerAvatarData avatarData)
        {
            sellerAvatar.SetPlayerAvatar(avatarData);
        }
        
        public void SetBuyerAvatar(PlayerAvatarData avatarData)
        {
            buyerAvatar.SetPlayerAvatar(avatarData);
        }
        
        /// <summary>
        /// The text setters assign TextMeshPro text directly, so prices and amounts must arrive
        /// formatted, and each label still needs its Active setter to be visible.
        /// </summary>
        public void SetSellerName(string labelText)
        {
            sellerName.text = labelText;
        }

        public void SetOfferNameLabel(string labelText)
        {
            offerNameLabel.text = labelText;
        }

        public void SetBuyerNameLabel(string labelText)
        {
            buyerNameLabel.text = labelText;
        }

        public void SetOfferAmountLabel(string labelText)
        {
            offerAmountLabel.text = labelText;
        }

        public void SetPriceLabel(string labelText)
        {
            priceLabel.text = labelText;
        }

        public void SetIncomeCashLabel(string labelText)
        {
            incomeCashLabel.text = labelText;
        }

        /// <summary>
        /// Material is set on every call, before the sprite, so a card reused after a sold draw
        /// returns to the default material when isGrayscale is omitted. Example:
        /// SoldMarketOfferPanelViewStrategy passes true and gets grayscale;
        /// PlayerMarketOfferPanelViewStrategy passes nothing and gets the default material.
        /// </summary>
        public void SetLocalOfferIcon(Sprite iconSprite, bool isGrayscale = false)
        {
            localOfferIcon.material = isGrayscale ? grayscaleSpriteMaterial.Value : defaultSpriteMaterial.Value;
            localOfferIcon.sprite = iconSprite;
        }
        /// <summary>
        /// Same material choice as SetLocalOfferIcon, applied to the global offer image.
        /// </summary>
        public void SetGlobalOfferIcon(Sprite iconSprite, bool isGrayscale = false)
        {
            globalOfferIcon.material = isGrayscale ? grayscaleSpriteMaterial.Value : defaultSpriteMaterial.Value;
            globalOfferIcon.sprite = iconSprite;
        }

        public void SetLocalOfferTag(OfferTag tag)
        {
            localOfferTag.SetTag(tag);
        }

        public void SetGlobalOfferTag(OfferTag tag)
        {
            globalOfferTag.SetTag(tag);
        }

        /// <summary>
        /// Only replaces the sprite; whether the icon is visible is controlled separately by the
        /// matching Active setter.
        /// </summary>
        public void SetCurrencyIcon_BuyItemButton(Sprite iconSprite)
        {
            currencyIcon_BuyItemButton.sprite = iconSprite;
        }

        public void SetCurrencyIcon_GetCashButton(Sprite iconSprite)
        {
            currencyIcon_BuyItemButton.sprite = iconSprite;
        }

        /// <summary>
        /// Takes a localization term key, not final display text.
        /// </summary>
        public void SetButtonText(string term)
        {
            buttonText.SetTerm(term);
        }
        
        
        /// <summary>
        /// Zeroing offsetMin and offsetMax makes the rect fill exactly the area between its
        /// anchors, whatever margins it had before.
        /// </summary>
        private void AdjustPositionToAnchors(RectTransform rectTransform)
        {
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }
        
    }
}
