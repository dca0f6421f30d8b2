/*
 * Thin view for the edit-offer popup. Each public method forwards one value to a single child
 * assigned in the Inspector: it toggles an object's active state, sets TextMeshPro text or an
 * Image sprite, or wires a ButtonUI. It keeps no state and makes no decisions, so callers such as
 * EditOfferPopupViewStrategy subclasses choose what to show and can call these setters in any
 * order.
 */
namespace MyBeautyFactory
{
    using SimpleUI;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    public class EditOfferPopupUI : MonoBehaviour
    {
        [SerializeField]
        private EditOfferAdvertiseButtonUI advertiseButton;
        [SerializeField]
        private GameObject advertisedCheckmark;
        [SerializeField]
        private GameObject advertisedTag;
        [SerializeField]
        private ButtonUI closeButton;
        [SerializeField]
        private TextMeshProUGUI itemAmount;
        [SerializeField]
        private Image itemIcon;
        [SerializeField]
        private TextMeshProUGUI offerPrice;
        [SerializeField]
        private ButtonUI removeOfferButton;
        [SerializeField]
        private TextMeshProUGUI advertisedText;
        /// <summary>
        /// Toggles the GameObject this component sits on, so the whole popup and all its children
        /// are shown or hidden together.
        /// </summary>
        public void SetEditOfferPopupActive(bool setActive) => base.gameObject.SetActive(setActive);

        public void SetAdvertisedTagActive(bool setActive) => this.advertisedTag.SetActive(setActive);

        public void SetAdvertisedTextActive(bool setActive) => this.advertisedText.gameObject.SetActive(setActive);

        public void SetAdvertisedCheckmarkActive(bool setActive) => this.advertisedCheckmark.SetActive(setActive);

        public void SetAdvertiseButtonActive(bool setActive) => this.advertiseButton.SetEditOfferAdvertiseButtonActive(setActive);

        public void SetCloseButton(UnityAction onClick) => this.closeButton.SetButton(onClick, null, null, null, true, false);

        /// <summary>
        /// The price string goes in as the second SetButton argument, where the close button passes
        /// null.
        /// </summary>
        public void SetRemoveOfferButton(UnityAction onClick, string price) => this.removeOfferButton.SetButton(onClick, price, null, null, true, false);

        public void SetItemIcon(Sprite itemIconSprite) => this.itemIcon.sprite = itemIconSprite;

        public void SetItemAmount(string itemAmountText) => this.itemAmount.text = itemAmountText;

        public void SetOfferPrice(string offerPriceText) => this.offerPrice.text = offerPriceText;

        public EditOfferAdvertiseButtonUI GetAdvertiseButton() => this.advertiseButton;
    }

}
