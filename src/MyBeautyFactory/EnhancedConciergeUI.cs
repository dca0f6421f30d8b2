/*
 * Scene-bound view of the concierge popup. Setters forward actions, counts and speech text to
 * buttons, labels and a touch handler assigned in the Inspector, and three panel switches pick
 * which content group shows. Getters expose the base offer cards, the tier offer view and the
 * collect button, so the controller and initializer can fill them directly. It stores no state
 * beyond these references.
 */
namespace MyBeautyFactory
{
    using I2.Loc;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class EnhancedConciergeUI : MonoBehaviour
    {
        [SerializeField]
        private ButtonUI _closeBtn;
        [SerializeField]
        public ButtonUI _backButton;
        [SerializeField]
        public ButtonUI _infoButton;
        [SerializeField]
        public ButtonUI _collectVoucherButton;
        [SerializeField]
        private TextMeshProUGUI diamontsAmount;
        [SerializeField]
        private TextMeshProUGUI ticketAmount;
        [SerializeField]
        private TextMeshProUGUI _speechBubbleText;
        [SerializeField]
        private TouchHandler _touchVouchersToolTipHandler;

        [Header("Offers Type Panels")]
        [SerializeField]
        private Transform _baseTypePanel;
        [SerializeField]
        private Transform _tierTypePanel;
        [SerializeField]
        private Transform _collectVoucherPanel;

        [Header("Enhanced Concierge Base Offers Type")]
        [SerializeField]
        private EnhancedConciergeBaseOfferUI[] _enhancedConciergeBaseOfferUI;
        [SerializeField]
        private Animator _baseCloseOfferAnimator;
        [SerializeField]
        private AnimationClip _baseCloseOfferAnimationClip;

        [Header("Enhanced Concierge Tier Offers Type")]
        [SerializeField]
        private EnhancedConciergeTierOffersViewUI _enhancedConciergeTierOffersViewUI;
        [SerializeField]
        private AnimationClip _tierCloseOfferAnimationClip;

        /// <summary>
        /// Returns the serialized array itself, so callers index and modify the same card instances
        /// the popup shows.
        /// </summary>
        public EnhancedConciergeBaseOfferUI[] GetEnhancedConciergeBaseOfferUI => _enhancedConciergeBaseOfferUI;
        public EnhancedConciergeTierOffersViewUI GetEnhancedConciergeTierOffersViewUI => _enhancedConciergeTierOffersViewUI;

        public void SetCloseButton(UnityAction onClick) => _closeBtn.SetOnClickAction(onClick);

        public void SetBackButton(UnityAction onClick) => _backButton.SetOnClickAction(onClick);

        public void SetInfoButton(UnityAction onClick) => _infoButton.SetOnClickAction(onClick);

        public void SetCollectVoucherButton(UnityAction onClick) => _collectVoucherButton.SetOnClickAction(onClick);

        public void SetDiamontsAmount(string amount) => diamontsAmount.SetText(amount);

        public void SetTicketsAmount(string amount) => ticketAmount.SetText(amount);

        /// <summary>
        /// Visibility of the info and back buttons is set apart from their click actions, so a
        /// hidden button keeps any action already assigned.
        /// </summary>
        public void SetInfoButtonEnable(bool isOn) => _infoButton.gameObject.SetActive(isOn);

        public void SetBackButtonEnable(bool isOn) => _backButton.gameObject.SetActive(isOn);

        public void SetSpeechBubbleText(string text) => _speechBubbleText.text = text;

        /// <summary>
        /// Pointer down and pointer up on the voucher area take separate actions; the initializer
        /// sets down to open the infographic and up to null.
        /// </summary>
        public void SetTouchVouchersToolTipHandlerDownAction(UnityAction action) => _touchVouchersToolTipHandler.SetOnPointerDownHandler(action);

        public void SetTouchVouchersToolTipHandlerUpAction(UnityAction action) => _touchVouchersToolTipHandler.SetOnPointerUpHandler(action);

        /// <summary>
        /// Each of the three panel switches hides the other two before showing its own, which
        /// leaves exactly one of the base, tier and collect-voucher panels active.
        /// </summary>
        public void SetActiveBaseOfferPanel()
        {
            _tierTypePanel.gameObject.SetActive(false);
            _collectVoucherPanel.gameObject.SetActive(false);
            _baseTypePanel.gameObject.SetActive(true);
        }
        public void SetActiveTierOfferPanel()
        {
            _baseTypePanel.gameObject.SetActive(false);
            _collectVoucherPanel.gameObject.SetActive(false);
            _tierTypePanel.gameObject.SetActive(true);
        }
        public void SetActiveCollectVoucherPanel()
        {
            _baseTypePanel.gameObject.SetActive(false);
            _tierTypePanel.gameObject.SetActive(false);
            _collectVoucherPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// The initializer passes this button's GameObject to the voucher gift particle after the
        /// tutorial grant.
        /// </summary>
        public ButtonUI GetCollectVoucherButton() => _collectVoucherButton;

        /// <summary>
        /// Length of the tier close clip in seconds, as AnimationClip.length reports it.
        /// </summary>
        public float GetTierCloseOfferAnimationClipLenght() => _tierCloseOfferAnimationClip.length;

    }
}
